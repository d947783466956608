/// <summary>
/// 滑动方向
/// </summary>
public enum SwipeDirection
{
    Null,
    Left,
    Right,
    Jump,
    Duck
}
