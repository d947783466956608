/// <summary>
/// Animator layer index of the runner; Base must stay 0, and (int)layer - 1 indexes the weapon list.
/// </summary>
public enum AnimLayer
{
    Base = 0,
    /// <summary>
    /// 大炮
    /// </summary>
    Dapao,
    /// <summary>
    /// 飞船
    /// </summary>
    Feichuan,
    /// <summary>
    /// 滑板
    /// </summary>
    Huaban,
    /// <summary>
    /// 卡丁车
    /// </summary>
    Kart,
    /// <summary>
    /// 大黄马
    /// </summary>
    Dahuangma,
    /// <summary>
    /// 大羊 (变身)
    /// </summary>
    Dayang
}
