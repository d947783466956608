/// <summary>
/// 使用即得 (南瓜, 番茄, 体力)
/// </summary>
public class immediateAttribute
{
    public int pumpkin;
    public int tomato;
    /// <summary>
    /// 体力
    /// </summary>
    public int manua;
}
