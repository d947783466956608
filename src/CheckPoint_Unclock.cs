/// <summary>
/// 关卡解锁条件
/// </summary>
public class CheckPoint_Unclock
{
    /// <summary>
    /// 解锁消耗南瓜
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 累计距离达到后自动解锁
    /// </summary>
    public int total_distance;
}
