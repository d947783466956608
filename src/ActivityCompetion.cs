/// <summary>
/// 活动参与种类; no field of it is read yet.
/// </summary>
public class ActivityCompetion
{
}
