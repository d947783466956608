/// <summary>
/// 任务接受条件; no field of it is read yet.
/// </summary>
public class Accept_conditions
{
}
