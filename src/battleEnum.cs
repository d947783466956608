/// <summary>
/// 战斗类型
/// </summary>
public enum battleEnum
{
    /// <summary>
    /// 普通
    /// </summary>
    Normal,
    /// <summary>
    /// 发起挑战
    /// </summary>
    Dekaron,
    /// <summary>
    /// 应战
    /// </summary>
    Challenge,
    /// <summary>
    /// 掠夺
    /// </summary>
    Plunder,
    /// <summary>
    /// 复仇
    /// </summary>
    Revenge,
    /// <summary>
    /// 活动比赛
    /// </summary>
    Contest
}
