/// <summary>
/// 角色等级 (sts_config_level)
/// </summary>
public class Level
{
    /// <summary>
    /// 等级
    /// </summary>
    public int level;
    /// <summary>
    /// 体力上限
    /// </summary>
    public int hp;
    /// <summary>
    /// 升级消耗南瓜
    /// </summary>
    public int upgrade_cost;
    /// <summary>
    /// 直接满级消耗番茄
    /// </summary>
    public int super_upgrade_cost;
    /// <summary>
    /// 南瓜加成倍率
    /// </summary>
    public double pumpkin;
    /// <summary>
    /// 积分加成倍率
    /// </summary>
    public double score;
}
