/// <summary>
/// 道具属性值
/// </summary>
public class propAttribute
{
    /// <summary>
    /// 持有时间 (秒)
    /// </summary>
    public int hold_time;
    /// <summary>
    /// 持续时间 (秒)
    /// </summary>
    public int duration;
    /// <summary>
    /// 冷却时间 (秒)
    /// </summary>
    public int cd_time;
    /// <summary>
    /// VIP特权
    /// </summary>
    public vipAttribute vip;
    /// <summary>
    /// 立即获得
    /// </summary>
    public immediateAttribute instant_attribute;
    /// <summary>
    /// 特殊属性
    /// </summary>
    public attribute prop_attribute;
}
