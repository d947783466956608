/// <summary>
/// 排行类型 (WholeRankInfo 存为 byte)
/// </summary>
public enum ERankType
{
    /// <summary>
    /// 总榜
    /// </summary>
    eTotal = 0,
    /// <summary>
    /// 周榜
    /// </summary>
    eWeek = 1,
    /// <summary>
    /// 活动榜
    /// </summary>
    eActive = 2
}
