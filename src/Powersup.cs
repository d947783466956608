/// <summary>
/// 拾取道具配置
/// </summary>
[System.Serializable]
public class Powersup
{
    /// <summary>
    /// 预制件名称
    /// </summary>
    public string objname;
    /// <summary>
    /// 南瓜
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 积分
    /// </summary>
    public int score;
    /// <summary>
    /// 体力
    /// </summary>
    public int hp;
    /// <summary>
    /// 特效名
    /// </summary>
    public string fx;
    /// <summary>
    /// 音效名
    /// </summary>
    public string music;
}
