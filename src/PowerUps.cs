/// <summary>
/// 道具/拾取物类型
/// </summary>
public enum PowerUps
{
    /// <summary>
    /// No values are set, so they count from 0 in this order: Pumpkin is 0 and Music is 9.
    /// </summary>
    Pumpkin,
    Xiaopingguo,
    Tiandian,
    Bianshen,
    Magnetism,
    DoubleScore,
    SpeedUp,
    QuickSlide,
    Jump,
    Music
}
