/// <summary>
/// 任务完成条件; no field of it is read yet.
/// </summary>
public class Complete_conditions
{
}
