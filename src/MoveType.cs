/// <summary>
/// 障碍运动方式
/// </summary>
public enum MoveType
{
    /// <summary>
    /// 落下
    /// </summary>
    down,
    /// <summary>
    /// 倒下
    /// </summary>
    daoxia,
    pass,
    back,
    left,
    right
}
