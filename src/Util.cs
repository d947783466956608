/*
 * Tutorial progress lives in Player values: isNew counts steps of the tutorial run and is done at
 * NEW_STEPS, and each GuideType maps to its own Player value that setGuideValue raises by one.
 * Friend and rank lists are cached in PlayerPrefs as JSON strings under fixed keys, with an empty
 * string meaning no data. Mail is cleared through MailDataClass, both in memory and on disk.
 * Bundle URLs prefer a hot-updated copy in the persistent data folder over StreamingAssets, and
 * text width is estimated per character from the label's font size.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System.Text;
using LitJson;

/// <summary>
/// 通用工具: 路径, 网络, 新手引导, 本地缓存 (好友, 排行, 邮件), 压缩, 文字宽度
/// </summary>
public static class Util
{
    /// <summary>
    /// Each key is one PlayerPrefs entry, read and written whole as a single JSON string.
    /// </summary>
    private const string FRIEND_KEY = "FriendData";
    private const string ALLRANK_KEY = "AllrankData";
    private const string WEEKRANK_KEY = "WeekrankData";
    private const string ACTRANK_KEY = "ActrankData";
    /// <summary>
    /// 新手跑酷步数 (Player.isNew 0..7 进行中, 8 完成)
    /// </summary>
    private const int NEW_STEPS = 8;

    public static bool NetAvailable
    {
        // Tells only whether some network is present, not whether a server answers.
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public static string DeviceID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>
    /// 可写目录 (热更新解压, 头像缓存), 无结尾 "/"
    /// </summary>
    public static string getfilePath()
    {
        // Has no trailing slash, so callers join with "/", as weixin_headimg and getAssetbundleUrl
        // do.
        return Application.persistentDataPath;
    }

    /// <summary>
    /// 微信头像本地路径
    /// </summary>
    public static string weixin_headimg
    {
        get { return getfilePath() + "/weixin_headimg.png"; }
    }

    /// <summary>
    /// A bundle unpacked by a hot update (under getfilePath()) wins over the one shipped in StreamingAssets.
    /// </summary>
    public static string getAssetbundleUrl(string bundleFileName)
    {
        string path = getfilePath() + "/" + bundleFileName;
        // The check runs on every call, so a bundle unpacked later is found by the next lookup.
        if (Path.Exists(path))
        {
            return "file://" + path;
        }
        string url = Application.streamingAssetsPath + "/" + bundleFileName;
        return url.Contains("://") ? url : "file://" + url;
    }

    public static bool UnZipFile(string zipFilePath, string unZipDir, out string err)
    {
        err = null;
        try
        {
            // The third argument overwrites files already in unZipDir; any exception, such as a
            // missing or bad archive, becomes false with its message in err.
            ZipFile.ExtractToDirectory(zipFilePath, unZipDir, true);
            return true;
        }
        catch (System.Exception e)
        {
            err = e.Message;
            return false;
        }
    }

    /// <summary>
    /// Binds the bundle's materials to the player's shaders of the same names (a bundle may be built on another platform).
    /// </summary>
    public static void RefreshShader(AssetBundle bundle)
    {
        foreach (Object o in bundle.LoadAll(typeof(Material)))
        {
            Material material = (Material)o;
            // The lookup is by the name stored in the bundle, so the material gets the shader
            // compiled into the running player.
            material.shader = Shader.Find(material.shader.name);
        }
    }

    #region 新手引导
    /// <summary>
    /// 是否在新手跑酷中
    /// </summary>
    public static bool isNew
    {
        // With NEW_STEPS at 8, values 0 to 7 mean the tutorial run is in progress and 8 or more
        // mean it is done.
        get { return Player.isNew < NEW_STEPS; }
    }

    /// <summary>
    /// A tutorial run left unfinished restarts from its first step, as the run replays it from the start.
    /// </summary>
    public static void IniNew()
    {
        // 0 and finished values (8 or more) are left as they are; for example, 5 becomes 0.
        if (Player.isNew > 0 && Player.isNew < NEW_STEPS)
        {
            Player.isNew = 0;
        }
    }

    public static int getGuideValue(int type)
    {
        // Casting an int that no member defines still works and falls to the default branch, which
        // reads Player.isNew.
        return getGuideValue((GuideType)type);
    }

    /// <summary>
    /// 当前引导步骤
    /// </summary>
    public static int getGuideValue(GuideType type)
    {
        switch (type)
        {
            case GuideType.New_dressUI: return Player.New_dressUI;
            case GuideType.New_fightUI: return Player.New_fightUI;
            case GuideType.New_reliveUI: return Player.New_reliveUI;
            case GuideType.New_FriendUI: return Player.New_FriendUI;
            case GuideType.New_PlunderUI: return Player.New_PlunderUI;
            // isNew has no case of its own and is reached here, as is any undefined value.
            default: return Player.isNew;
        }
    }

    /// <summary>
    /// 引导进入下一步
    /// </summary>
    public static void setGuideValue(GuideType type)
    {
        // Reading through getGuideValue keeps the same type-to-field mapping; for example,
        // New_fightUI at 2 becomes 3.
        int value = getGuideValue(type) + 1;
        switch (type)
        {
            case GuideType.New_dressUI: Player.New_dressUI = value; break;
            case GuideType.New_fightUI: Player.New_fightUI = value; break;
            case GuideType.New_reliveUI: Player.New_reliveUI = value; break;
            case GuideType.New_FriendUI: Player.New_FriendUI = value; break;
            case GuideType.New_PlunderUI: Player.New_PlunderUI = value; break;
            default: Player.isNew = value; break;
        }
    }
    #endregion

    /// <summary>
    /// 关卡是否已解锁 (Player.havedCheckPoints 逗号分隔)
    /// </summary>
    public static bool IsClockCheckPoint(int mapId)
    {
        // Whole entries are compared after splitting on commas, so with "1,12" map 12 is found and
        // map 2 is not; entries are not trimmed.
        return System.Array.IndexOf(Player.havedCheckPoints.Split(','), mapId.ToString()) >= 0;
    }

    #region 本地缓存
    private static T GetCache<T>(string key) where T : class
    {
        string json = PlayerPrefs.GetString(key);
        // A key that was never set and one that was cleared both give an empty string, which
        // returns null without parsing.
        return string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject<T>(json);
    }

    private static void SetCache(string key, object data)
    {
        // null is stored as an empty string, which GetCache reads back as null; the Clear methods
        // rely on this.
        PlayerPrefs.SetString(key, data == null ? string.Empty : JsonMapper.ToJson(data));
    }

    /// <summary>
    /// Each group of three shares one key: Get reads it, Updata replaces the whole cached value and
    /// Clear empties it.
    /// </summary>
    public static rqback_FriendList_result[] GetFriendData() { return GetCache<rqback_FriendList_result[]>(FRIEND_KEY); }
    public static void UpdataFriendData(rqback_FriendList_result[] data) { SetCache(FRIEND_KEY, data); }
    public static void ClearFriendData() { SetCache(FRIEND_KEY, null); }

    public static rqback_Rank_result GetAllrankData() { return GetCache<rqback_Rank_result>(ALLRANK_KEY); }
    public static void UpdataAllrankData(rqback_Rank_result data) { SetCache(ALLRANK_KEY, data); }
    public static void ClearAllrankData() { SetCache(ALLRANK_KEY, null); }

    public static rqback_Rank_result GetWeekrankData() { return GetCache<rqback_Rank_result>(WEEKRANK_KEY); }
    public static void UpdataWeekrankData(rqback_Rank_result data) { SetCache(WEEKRANK_KEY, data); }
    public static void ClearWeekrankData() { SetCache(WEEKRANK_KEY, null); }

    public static rqback_Rank_result GetActrankData() { return GetCache<rqback_Rank_result>(ACTRANK_KEY); }
    public static void UpdataActrankData(rqback_Rank_result data) { SetCache(ACTRANK_KEY, data); }
    public static void ClearActrankData() { SetCache(ACTRANK_KEY, null); }

    /// <summary>
    /// 删除本地邮件缓存
    /// </summary>
    public static void ClearMailData()
    {
        // The singleton is cleared in place, so every holder of Instance sees no mail; if Instance
        // did not exist yet, this access first loads the file that is deleted next.
        MailDataClass.Instance.mMailInfoDic.Clear();
        if (File.Exists(MailDataClass.LocalPath))
        {
            File.Delete(MailDataClass.LocalPath);
        }
    }
    #endregion

    #region 文件与压缩
    public static string ReadFromFile(string path)
    {
        return File.ReadAllText(path);
    }

    public static void WriteToFile(string path, string content)
    {
        File.WriteAllText(path, content);
    }

    /// <summary>
    /// GZip 压缩后 Base64
    /// </summary>
    public static string Compress(string str)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            // The GZip stream must be disposed before ms.ToArray so its last block and footer are
            // written into ms.
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                gz.Write(bytes, 0, bytes.Length);
            }
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    public static string Decompress(string str)
    {
        // Expects Base64 text of GZip data as Compress makes it; text that is not Base64 makes
        // FromBase64String throw.
        using (GZipStream gz = new GZipStream(new MemoryStream(System.Convert.FromBase64String(str)), CompressionMode.Decompress))
        using (StreamReader reader = new StreamReader(gz, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
    #endregion

    #region 文字宽度
    /// <summary>
    /// One-line width of s in label's font: a CJK (non-ASCII) char is fontSize wide, others half that,
    /// the same rule as UILabel.printedSize.
    /// </summary>
    public static float GetStringWidth(UILabel label, string s)
    {
        float width = 0f;
        if (label == null || string.IsNullOrEmpty(s))
        {
            return width;
        }
        foreach (char c in s)
        {
            // With fontSize 20, "ab中" measures 10 + 10 + 20 = 40.
            width += c < 128 ? label.fontSize / 2f : label.fontSize;
        }
        return width;
    }

    /// <summary>
    /// s itself when it fits maxWidth, else its longest prefix that fits cutWidth.
    /// </summary>
    public static string GetStringValueForWidth(UILabel label, string s, float cutWidth, float maxWidth)
    {
        if (label == null || string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        if (GetStringWidth(label, s) <= maxWidth)
        {
            return s;
        }
        int length = 0;
        // The prefix grows one character at a time and is measured from the start each step. For
        // example, with fontSize 20, cutWidth 25 and maxWidth 25, "abc" (30) is cut: "a" is 10,
        // "ab" is 20, "abc" is 30 and fails, giving "ab".
        while (length < s.Length && GetStringWidth(label, s.Substring(0, length + 1)) <= cutWidth)
        {
            length++;
        }
        // If even the first character is wider than cutWidth, length stays 0 and an empty string
        // is returned.
        return s.Substring(0, length);
    }
    #endregion
}
