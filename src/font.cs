/// <summary>
/// 界面文字 (sts_config_uifont)
/// </summary>
public class font
{
    public string key;
    public string value;
}
