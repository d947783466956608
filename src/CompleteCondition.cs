/// <summary>
/// 成就完成条件
/// </summary>
public class CompleteCondition
{
    /// <summary>
    /// 角色等级
    /// </summary>
    public int level;
    /// <summary>
    /// 累计距离
    /// </summary>
    public int total_distance;
    /// <summary>
    /// 总积分
    /// </summary>
    public int total_score;
    /// <summary>
    /// 道具条件
    /// </summary>
    public Achievement_Prop[] prop;
}
