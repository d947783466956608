using UnityEngine;

/// <summary>
/// 提示框组件 2014年11月22日
/// </summary>
public class AlertHandler : MonoBehaviour
{
    /// <summary>
    /// 提示描述
    /// </summary>
    public UILabel Description;
    /// <summary>
    /// 确定委托
    /// </summary>
    public YesBtHandler yesClick;
    public CancelBtHandler cancelClick;

    public delegate void CancelBtHandler();

    public delegate void YesBtHandler();

    void Start()
    {

    }

    void Update()
    {
  
    }
    /// <summary>
    /// 确定
    /// </summary>
    public void YesBtClick()
    {
        // There is no null check, so yesClick must be assigned before the button is pressed.
        yesClick();
    }

    /// <summary>
    /// 取消
    /// </summary>
    public void CancelBtClick()
    {
        // The same applies to cancelClick; an unassigned delegate throws here.
        cancelClick();
    }

}
