/// <summary>
/// 登录状态
/// </summary>
public enum StateEnum
{
    /// <summary>
    /// 未登录
    /// </summary>
    NotLogin
}
