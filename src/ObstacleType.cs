/// <summary>
/// 障碍类型
/// </summary>
public enum ObstacleType
{
    normal,
    Idle,
    Move
}
