/// <summary>
/// 滚动列表数据基类
/// </summary>
[System.Serializable]
public class ScrollDataBase
{
}
