using UnityEngine;

/// <summary>
/// 计费相关界面入口 (更多游戏), on the "AndriodClass" object beside AndroidNativeClass.
/// </summary>
public class PayHelper : MonoBehaviour
{
    public static PayHelper instance;

    void Awake()
    {
        instance = this;
    }

    public void MoreGame()
    {
        AndroidNativeClass.CallAndroidMethod("moreGame");
    }
}
