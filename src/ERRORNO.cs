/// <summary>
/// 服务器错误码 (errno)
/// </summary>
public enum ERRORNO
{
    /// <summary>
    /// 账号在别处登录, token 失效
    /// </summary>
    Token验证失败 = 1001
}
