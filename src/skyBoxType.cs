/// <summary>
/// 天空盒类型
/// </summary>
public enum skyBoxType
{
    Nomal,
    Music
}
