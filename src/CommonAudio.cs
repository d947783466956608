/// <summary>
/// 通用音效: 键 → 音效名
/// </summary>
[System.Serializable]
public class CommonAudio
{
    public string key;
    /// <summary>
    /// 音效名
    /// </summary>
    public string music;
}
