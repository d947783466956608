using UnityEngine;

/// <summary>
/// 预制件路径管理类
/// 注: 统一从Resources加载资源路径
/// </summary>
public struct PrefabManager
{
    /// <summary>
    /// 安卓软件当前版本
    /// </summary>
    public static int Android_softwareversion { get { return PlayerPrefs.GetInt("Android_softwareversion", 1); } set { PlayerPrefs.SetInt("Android_softwareversion", value); } }
    /// <summary>
    /// 安卓资源当前版本
    /// </summary>
    public static int Android_resversion { get { return PlayerPrefs.GetInt("Android_resversion", 1); } set { PlayerPrefs.SetInt("Android_resversion", value); } }
    /// <summary>
    /// IOS软件当前版本
    /// </summary>
    public static int IOS_softwareversion { get { return PlayerPrefs.GetInt("IOS_softwareversion", 1); } set { PlayerPrefs.SetInt("IOS_softwareversion", value); } }
    /// <summary>
    /// IOS资源当前版本
    /// </summary>
    public static int IOS_resversion { get { return PlayerPrefs.GetInt("IOS_resversion", 1); } set { PlayerPrefs.SetInt("IOS_resversion", value); } }
    /// <summary>
    /// 用户Token
    /// </summary>
    public static string token { get { return PlayerPrefs.GetString("token"); } set { PlayerPrefs.SetString("token", value); } }
    /// <summary>
    /// 是否已经进入游戏
    /// </summary>
    public static int ingame { get { return PlayerPrefs.GetInt("ingame"); } set { PlayerPrefs.SetInt("ingame", value); } }
}
