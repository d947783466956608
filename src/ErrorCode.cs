/// <summary>
/// 错误码说明 (sts_config_errorcode)
/// </summary>
public class ErrorCode
{
    public int key;
    public string value;
}
