using UnityEngine;

/// <summary>
/// Static login and payment channel settings used for in-app purchases.
/// </summary>
public class Channel
{
    /// <summary>
    /// 以下参数控制渠道管理的业务流程，若无特殊需求不需要修改
    /// 沙箱测试，沙箱测试时会开启 IAP 测试支付功能
    /// </summary>
    public const bool IsSandbox = false;

    /// <summary>
    /// 游客登录
    /// </summary>
    public const string LOGIN_TOURIST = "login_tourist";
    /// <summary>
    /// 微信登录
    /// </summary>
    public const string LOGIN_WEIXIN = "login_weixin";

    /// <summary>
    /// DEMO 渠道, ChannelID 为 空
    /// </summary>
    public const string CHANNEL_IAP_DEMO = "";
    /// <summary>
    /// 移动 IAP 计费，Channel ID
    /// </summary>
    public const string CHANNEL_IAP_CM = "channel_cm";
    /// <summary>
    /// 联通 IAP 计费，Channel ID
    /// </summary>
    public const string CHANNEL_IAP_CU = "channel_cu";
    /// <summary>
    /// 电信 IAP 计费，Channel ID
    /// </summary>
    public const string CHANNEL_IAP_CT = "channel_ct";
    /// <summary>
    /// 微信支付渠道，Channel ID（IOS 上微信支付渠道走 appstore 渠道，无需区分）
    /// </summary>
    public const string CHANNEL_IAP_WEIXIN = "qq_weixin";
    /// <summary>
    /// apple 支付渠道，Channel ID
    /// </summary>
    public const string CHANNEL_IAP_APPSTORE = "channel_ios";
    /// <summary>
    /// GOOGLE 渠道，Channel ID
    /// </summary>
    public const string CHANNEL_IAP_GOOLE_ANDROID = "google_android";

    /// <summary>
    /// Apple AppStore 支付商品唯一ID范式
    /// </summary>
    public const string APPSTORE_PRODUCT_ID_PRE = "com.bradarex.sheep.";

    /// <summary>
    /// 获取游戏登录方式
    /// </summary>
    public static string CurLogin
    {
        get
        {
            // Returns an empty string when no login mode has been stored yet.
            return PlayerPrefs.GetString("curLogin");
        }
        set
        {
            PlayerPrefs.SetString("curLogin", value);
        }
    }

    private static string curIAPChannel = string.Empty;
    /// <summary>
    /// 获取游戏支付方式
    /// </summary>
    public static string CurIAPChannel
    {
        // The getter always assigns and returns CHANNEL_IAP_CT, so the initial value of
        // curIAPChannel is never returned.
        get
        {
            {
                curIAPChannel = CHANNEL_IAP_CT;
            }
            return curIAPChannel;
        }
    }

}
