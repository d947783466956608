using System;

public class CommonResource {


        /// <summary>
    /// 账号格式不正确，只能包含英文和数字
    /// </summary>
    public const string UserError_179001 = "账号格式不正确，只能包含英文和数字";

    /// <summary>
    /// 账号已存在
    /// </summary>
    public const string UserExsit_179004 = "账号已存在";

    /// <summary>
    /// 密码填写不一致，请重新确认
    /// </summary>
    public const string PwdError_notsame_179003 = "密码填写不一致，请重新确认";

    /// <summary>
    /// 密码格式不正确，只能包含英文和数字
    /// </summary>
    public const string PwdError_179002 = "密码格式不正确，只能包含英文和数字";

    /// <summary>
    /// 昵称只能输入英文字母、中文和数字，请不要输入其他字符
    /// </summary>
    public const string NikeError_179006 = "昵称只能输入英文字母、中文和数字，请不要输入其他字符";

    /// <summary>
    /// 该昵称已经存在，请重新输入
    /// </summary>
    public const string NikeExsit_179007 = "该昵称已经存在，请重新输入";

    /// <summary>
    /// 注册失败
    /// </summary>
    public const string RegestorFail_179005 = "注册失败";

    /// <summary>
    /// 该账号不存在
    /// </summary>
    public const string UeerNotExsit_179008 = "该账号不存在";

    /// <summary>
    /// 账号或密码错误
    /// </summary>
    public const string UserorPwdError_179009 = "账号或密码错误 ";


    /// <summary>
    /// 连接超时
    /// </summary>
    public const string LoginTimeout_179010 = "连接超时 ";

    /// <summary>
    /// 请设置昵称
    /// </summary>
    public const string SetNickError_179011 = "请设置昵称 ";

    /// <summary>
    /// 金币不足
    /// </summary>
    public const string CoinNotFull_179012 = "金币不足";
    /// <summary>
    /// 复活失败
    /// </summary>
    public const string RecoveryFail_179013 = "复活失败 ";
    /// <summary>
    /// 网络连接异常
    /// </summary>
    public const string NotNetConnect = "网络连接异常";
    /// <summary>
    /// 连接超时
    /// </summary>
    public const string ConnectTimeOut = "连接超时";
    /// <summary>
    /// 当前的账号登陆状态
    /// </summary>
    public static StateEnum loginState = StateEnum.NotLogin;
    /// <summary>
    /// 复活消耗金块
    /// </summary>
    public const int RecoveryLifeCoin = 20;

    /// <summary>
    /// 请求地址URL
    /// </summary>
    public const string URL = "http://203.0.113.10:9102/v1/";

    /// <summary>
    /// Maps server fault codes 179001 to 179013 to display text. Any other code returns null, which
    /// callers must handle. Some texts keep a trailing space.
    /// </summary>
    public static string GetMesByFaultCode(int code)
    {
        string mes = null;
        switch (code)
        {
            case 179001:
                mes = UserError_179001;
                break;
            case 179002:
                mes = PwdError_179002;
                break;
            case 179003:
                mes = PwdError_notsame_179003;
                break;
            case 179004:
                mes = UserExsit_179004;
                break;
            case 179005:
                mes = RegestorFail_179005;
                break;
            case 179006:
                mes = NikeError_179006;
                break;
            case 179007:
                mes = NikeExsit_179007;
                break;
            case 179008:
                mes = UeerNotExsit_179008;
                break;
            case 179009:
                mes = UserorPwdError_179009;
                break;
            case 179010:
                mes = LoginTimeout_179010;
                break;
            case 179011:
                mes = SetNickError_179011;
                break;
            case 179012:
                mes = CoinNotFull_179012;
                break;
            case 179013:
                mes = RecoveryFail_179013;
                break;
            default:
                break;
        }

        return mes;
    }

    /// <summary>
    /// 时间戳 秒 2014年12月1日
    /// </summary>
    /// <returns></returns>
    public static long TimeUnix
    {
      get
      {
          // Whole seconds between UTC now and a base of 1970-01-01 08:00, so the result runs 28800
          // below Unix time. For example, at 09:00 UTC on that day it gives 3600. Dividing by
          // the ticks per second truncates the fraction.
          return (DateTime.Now.ToUniversalTime().Ticks - compterTime.Ticks) / TimeSpan.TicksPerSecond;
      }
    }
    /// <summary>
    /// 借助电脑的时间 计算出服务器当前时间 当前的TICKS 2015年3月9日
    /// </summary>
    /// <returns></returns>
    public static long getServerTime(long time)
    {
        // Inverse of TimeUnix, but it returns DateTime ticks rather than seconds. For example,
        // 3600 gives the ticks of 1970-01-01 09:00, and getServerTime(TimeUnix) equals UTC now cut
        // to the second.
        return time * TimeSpan.TicksPerSecond + compterTime.Ticks;
    }


    /// <summary>
    /// 标准时间点 2014年12月1日
    /// </summary>
    readonly static DateTime compterTime = new DateTime(1970, 1, 1, 8, 0, 0);
}
