/// <summary>
/// 公告/加载提示 (sts_config_bulletin)
/// </summary>
public class Notice
{
    /// <summary>
    /// 内容
    /// </summary>
    public string content;
}
