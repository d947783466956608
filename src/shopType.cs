/// <summary>
/// 商店分页
/// </summary>
public enum shopType
{
    /// <summary>
    /// 珍宝
    /// </summary>
    treasure,
    /// <summary>
    /// 道具
    /// </summary>
    propp
}
