/// <summary>
/// 场景元素类型
/// </summary>
public enum ElementType
{
    /// <summary>
    /// 障碍
    /// </summary>
    Obstacle,
    /// <summary>
    /// 道具
    /// </summary>
    Powerup
}
