/// <summary>
/// 障碍通用属性
/// </summary>
[System.Serializable]
public class ObsParameters
{
    /// <summary>
    /// 触发后动作时间
    /// </summary>
    public float catchTime;
    public ObstacleType curType;
    public MoveType moveType;
}
