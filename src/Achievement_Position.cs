/// <summary>
/// 成就点在地图上的位置
/// </summary>
public class Achievement_Position
{
    public float x;
    public float y;
}
