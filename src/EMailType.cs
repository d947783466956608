/// <summary>
/// 邮件类型 (mail_category)
/// </summary>
public enum EMailType
{
    /// <summary>
    /// 公告
    /// </summary>
    emtCommon = 0,
    /// <summary>
    /// 礼包
    /// </summary>
    emtGift = 1,
    /// <summary>
    /// 挑战
    /// </summary>
    emtDekaron = 2,
    /// <summary>
    /// 掠夺
    /// </summary>
    emtPlunder = 3,
    /// <summary>
    /// 求助
    /// </summary>
    emtSeekHelp = 4,
    /// <summary>
    /// 好友赠送
    /// </summary>
    emtGive = 5,
    /// <summary>
    /// 好友申请
    /// </summary>
    emtAddFriends = 6,
    /// <summary>
    /// 感谢
    /// </summary>
    emtThanks = 7,
    /// <summary>
    /// 挑战结果
    /// </summary>
    emtDekaronResult = 8
}
