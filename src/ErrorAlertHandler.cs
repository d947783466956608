/*
 * Popup with a description label and a confirm button; clicking runs the optional SureBtAction
 * callback, then destroys this GameObject.
 */
using UnityEngine;

/// <summary>
/// 提示弹窗Handler
/// </summary>
public class ErrorAlertHandler : MonoBehaviour
{
    public UILabel Des;
    public System.Action SureBtAction;

    void Start()
    {

    }


    /// <summary>
    /// 按钮点击
    /// </summary>
    public void Sure_Click()
    {
        if (SureBtAction != null)
        {
            SureBtAction();
        }
        Destroy(this.gameObject);
    }
}
