/// <summary>
/// 障碍配置
/// </summary>
[System.Serializable]
public class Obstruction
{
    /// <summary>
    /// 预制件名称
    /// </summary>
    public string objname;
    /// <summary>
    /// 伤害
    /// </summary>
    public int hurt;
    /// <summary>
    /// 音效名
    /// </summary>
    public string music;
}
