/// <summary>
/// 邮件功能状态 (mail_status_second)
/// </summary>
public enum EMailFunction
{
    emfInit = 0,
    /// <summary>
    /// 已领取礼包
    /// </summary>
    emfGifted = 1,
    /// <summary>
    /// 已应战
    /// </summary>
    emfFired = 2,
    /// <summary>
    /// 挑战失败 (可复仇)
    /// </summary>
    emfDekaronFail = 3,
    /// <summary>
    /// 挑战胜利 (可领取)
    /// </summary>
    emfDekaronVictory = 4,
    /// <summary>
    /// 挑战胜利已领取
    /// </summary>
    emfDekaronVictoryed = 5,
    /// <summary>
    /// 已复仇
    /// </summary>
    emfPlunderRevenged = 6,
    /// <summary>
    /// 掠夺结果
    /// </summary>
    emfPlunderResult = 7,
    /// <summary>
    /// 已同意求助
    /// </summary>
    emfHelpAgreed = 8,
    /// <summary>
    /// 已忽略求助
    /// </summary>
    emfHelpIgnored = 9,
    /// <summary>
    /// 已收礼
    /// </summary>
    emfReceived = 10,
    /// <summary>
    /// 已感谢
    /// </summary>
    emfThanked = 11,
    /// <summary>
    /// 已同意添加
    /// </summary>
    emfAddAgreed = 12,
    /// <summary>
    /// 已忽略添加
    /// </summary>
    emfAddIgnored = 13
}
