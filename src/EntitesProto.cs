/*
 * Mail records plus plain store and payment data objects. SingleMailInfo holds one mail's fields.
 * Its SmiContent setter stores the raw JSON and, for challenge-result mails, derives smiFunction
 * by comparing the JSON winner with Player.ID. SmiContentFormat parses that same JSON on each read
 * of a handled type to build display text chosen by mail type. ReSetInfo refills an existing
 * instance in place and returns it. StoreProp, AndroidPayReceipt and egameResult are field-only
 * containers with no behaviour.
 */
using LitJson;
using System;

/// <summary>
/// 邮件信息
/// </summary>
[System.Serializable]
public class SingleMailInfo : ScrollDataBase
{

    /// <summary>
    /// 邮件ID
    /// </summary>
    public int smiID;
    /// <summary>
    /// 邮件type
    /// </summary>
    public int smiType;
    /// <summary>
    /// 邮件状态
    /// </summary>
    public int smiStatus;
    /// <summary>
    /// 邮件功能 UI需求
    /// </summary>
    public int smiFunction;
    /// <summary>
    /// 发件人ID
    /// </summary>
    public int smiSendID;
    /// <summary>
    /// 发件人NICK
    /// </summary>
    private string smiSendNick;
    /// <summary>
    /// 发件人时间
    /// </summary>
    public int smiSendTime;
    /// <summary>
    /// 邮件内容
    /// </summary>
    private string smiContent;

    /// <summary>
    /// Holds the last formatted text. For mail types the SmiContentFormat getter does not handle,
    /// it returns whatever was last stored here or assigned through the setter.
    /// </summary>
    private string smiContentFormat;
    /// <summary>
    /// 附件集合  暂做保留
    /// </summary>
    public Fixed attachments;

    /// <summary>
    ///  (发件人昵称)
    /// </summary>
    public string SmiSendNick
    {
        get
        {
            var nick = smiSendNick;
            // When no nick is stored, the sender ID stands in. For example, an empty smiSendNick
            // with smiSendID 42 reads back as "ID:42".
            if (string.IsNullOrEmpty(nick))
            {
                nick = "ID:"+smiSendID;
            }
            return nick;
        }
        set
        {
            // Stores the raw value; the ID fallback is applied only on read.
            this.smiSendNick = value;
        }
    }

    /// <summary>
    /// 邮件 原始内容 json格式
    /// </summary>
    public string SmiContent
    {
        get
        {
            return smiContent;
        }
        set
        {
            // The content is stored before parsing, so it is kept even for types that skip the
            // switch below.
            smiContent = value;

            // Only challenge-result mails derive smiFunction here; for other types smiFunction
            // keeps whatever value it already had.
            switch ((EMailType)smiType)
            {
                    //切水果 胜负结果
                case EMailType.emtDekaronResult:
                    JsonData jd = JsonMapper.ToObject(smiContent);
                    int winnerId = (int)jd["winner"];
                    // Example: winner 7 with Player.ID 7 sets the victory function, and winner 9
                    // sets the fail function. Player.ID is read at assignment time.
                    if (winnerId != Player.ID)//对方胜利 复仇
                    {
                        smiFunction = (int)EMailFunction.emfDekaronFail;

                    }
                    else//我胜利 领取
                    {
                        smiFunction = (int)EMailFunction.emfDekaronVictory;
                    }

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 邮件 类型相应邮件内容
    /// </summary>
    public string SmiContentFormat
    {
        get
        {
            // Empty or null content returns early and also clears the cached text, so text
            // formatted from earlier content is not returned.
            if (string.IsNullOrEmpty(smiContent))
            {
                smiContentFormat = string.Empty;
                return string.Empty;
            }

            switch ((EMailType)smiType)
            {
                    //邀请游戏 
                case EMailType.emtAddFriends:
                    // Invitation, gift, help-request, challenge and plunder mails share one
                    // pattern. Each reads playername from the JSON and falls back to the friend-ID
                    // prefix plus playerid when it is empty, then wraps the name in a sentence for
                    // that type.
                    JsonData jd = JsonMapper.ToObject(smiContent);
                    string name=jd["playername"].ToString();
                    if (string.IsNullOrEmpty(name))
                    {
                         name = "好友ID:" + jd["playerid"].ToString();
                    }
                     
                    smiContentFormat=""+ name + " 希望和你一起游戏，赶紧答应吧!";
                    break;
                    //赠送
                case EMailType.emtGive:
                     jd = JsonMapper.ToObject(smiContent);
                     name = jd["playername"].ToString();
                     if (string.IsNullOrEmpty(name))
                     {
                         name = "好友ID:" + jd["playerid"].ToString();
                     }
                    smiContentFormat=""+ name + " 赠送了你一件礼物，赶紧领取吧!";
                    break;
                case EMailType.emtThanks:
                    // Thanks mails ignore the JSON content and use fixed text.
                    smiContentFormat = "亲爱的朋友，收到您的礼物我非常高兴，谢谢您的礼物!";
                                     
                    break;
                case EMailType.emtSeekHelp:
                     jd = JsonMapper.ToObject(smiContent);
                    name = jd["playername"].ToString();
                    if (string.IsNullOrEmpty(name))
                     {
                         name = "好友ID:" + jd["playerid"].ToString();
                     }
                    smiContentFormat=""+ name + " 遇到了困难，希望得到你的帮助!";
                    break;
                    //切水果挑战
                case EMailType.emtDekaron:
                     jd = JsonMapper.ToObject(smiContent);
                    name = jd["playername"].ToString();
                    if (string.IsNullOrEmpty(name))
                     {
                         name = "好友ID:" + jd["playerid"].ToString();
                     }
                    smiContentFormat = "" + name + " 对你发起了挑战，赶紧应战赢取超级大奖吧!";
                    break;
                    //切水果掠夺
                case EMailType.emtPlunder:
                     jd = JsonMapper.ToObject(smiContent);
                     name = jd["playername"].ToString();
                    if (string.IsNullOrEmpty(name))
                     {
                         name = "好友ID:" + jd["playerid"].ToString();
                     }
                     smiContentFormat=""+ name + " 对你进行了掠夺，立即复仇抢夺更多道具吧!";
                    break;
                    //切水果挑战结果
                case EMailType.emtDekaronResult:
                     jd = JsonMapper.ToObject(smiContent);
                    // The named opponent depends on the local player's side. If the JSON playerid
                    // is someone else, that player is named; if it is the local player, the
                    // revenge_playername side is named, with revenge_playerid as the fallback.
                    int playerid = (int)jd["playerid"];
                    int revinter_playerid = (int)jd["revenge_playerid"];
                    string namejd = string.Empty;
                    if (playerid != Player.ID)//挑战我的对象
                    {
                        namejd = jd["playername"].ToString();
                        if (string.IsNullOrEmpty(namejd))
                        {
                            namejd = "好友ID:" + jd["playerid"].ToString();
                        }
                    }
                    else
                    {
                        namejd = jd["revenge_playername"].ToString();
                        if (string.IsNullOrEmpty(namejd))
                        {
                            namejd = "好友ID:" + jd["revenge_playerid"].ToString();
                        }
                    }

                    // The outcome text uses the same winner-versus-Player.ID test as the
                    // SmiContent setter, so message and smiFunction agree while Player.ID is
                    // unchanged.
                    int winnerId = (int)jd["winner"];
                    if (winnerId != Player.ID)//对方胜利
                    {
                        smiContentFormat="你对"+namejd+"发起的挑战失败了，请再接再厉！";
                    }
                    else//对方失败 
                    {
                        smiContentFormat = "你对" + namejd + "发起的挑战胜利了，恭喜你赢得挑战大奖！";
                    }
                    

                    break;
                // Unhandled types fall through and return the cached smiContentFormat unchanged.
                default:
                    break;
            }
            return smiContentFormat;
        }
        set
        {
            smiContentFormat = value;
        }
    }

    /// <summary>
    /// Brings fields to defaults before a refill; smiSendID defaults to -1 rather than 0.
    /// </summary>
    private void InitInfo()
    {
        smiType = 0;
        smiStatus = 0;
        smiFunction = 0;
        smiSendID = -1;
        smiSendNick = string.Empty;
        smiSendTime = 0;
        smiContent = string.Empty;
        attachments = null;
    }

    /// <summary>
    /// 有项目功能需求的重置
    /// </summary>
    /// <returns></returns>
    public SingleMailInfo ReSetInfo(int vID, int vType, int vStatus, int vFunction, int vSendID, string vSendNick, int vSendTime, string vContent, Fixed vattachments)
    {
        InitInfo();

        this.smiID = vID;
        this.smiType = vType;
        this.smiStatus = vStatus;
        this.smiFunction = vFunction;
        this.smiSendID = vSendID;
        this.smiSendNick = vSendNick;
        this.smiSendTime = vSendTime;
        // This writes the backing field, not the SmiContent property, so no JSON is parsed here
        // and smiFunction comes from vFunction as given.
        this.smiContent = vContent;
        this.attachments = vattachments;

        return this;
    }


    /// <summary>
    /// 有项目功能需求的重置
    /// </summary>
    /// <returns></returns>
    public SingleMailInfo ReSetInfo(SingleMailInfo vInfo)
    {
        // A null source returns null and leaves this instance unchanged; the other overload
        // returns this.
        if (vInfo == null)
        {
            return null;
        }
        // Copies the source's backing fields, so smiSendNick is copied raw without the ID
        // fallback.
        return ReSetInfo(vInfo.smiID,vInfo.smiType,vInfo.smiStatus,vInfo.smiFunction,vInfo.smiSendID,vInfo.smiSendNick,vInfo.smiSendTime,vInfo.smiContent,vInfo.attachments);
    }
}




/// <summary>
/// 商品列表
/// </summary>
public  class StoreProp
{
    public int id;
    public string channel;
    public string channel_id;
    public int prop_id;
    public int price;
    /// <summary>
    /// 钻石
    /// </summary>
    public int tomato;
    public string desc;
}

//安卓支付
public class AndroidPayReceipt
{
    public int propid;
    public string pcode;
    public int price;
    public string channel;
}

//egame
public class egameResult
{
    public int result;
    public string altas;    
    public string name;    
    public string cp_order_id;
    public int erroInt;
}
