/*
 * Mail is kept in a dictionary keyed by mail ID, created on first access to Instance, which then
 * reads the JSON list from the persistent data file if one exists. Mails are added or replaced by
 * ID, removed by ID and looked up by sender and type. LastId and hasNew scan every value on each
 * read. Nothing reaches disk until SaveMailInfoLocal writes all values as one list, so changes
 * made before that call exist only in memory.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// 本地邮件数据 (单例); loaded from LocalPath when first used, written back by SaveMailInfoLocal.
/// </summary>
public class MailDataClass
{
    private static MailDataClass instance;
    public static MailDataClass Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MailDataClass();
                // The instance is stored before loading, so if the read throws, later accesses get
                // the empty instance and do not try loading again.
                instance.LoadMailInfoLocal();
            }
            return instance;
        }
    }

    /// <summary>
    /// 本地缓存文件
    /// </summary>
    public static string LocalPath
    {
        get { return Application.persistentDataPath + "/MailInfo.json"; }
    }

    /// <summary>
    /// 邮件ID → 邮件
    /// </summary>
    public Dictionary<int, SingleMailInfo> mMailInfoDic = new Dictionary<int, SingleMailInfo>();

    /// <summary>
    /// 已有最大邮件ID, 向服务器请求更新的邮件
    /// </summary>
    public int LastId
    {
        get
        {
            int id = 0;
            // Starts from 0, so with no mail LastId is 0; with keys 3, 9 and 5 it is 9.
            foreach (int key in mMailInfoDic.Keys)
            {
                id = Mathf.Max(id, key);
            }
            return id;
        }
    }

    /// <summary>
    /// 未读邮件数
    /// </summary>
    public int hasNew
    {
        get
        {
            int count = 0;
            foreach (SingleMailInfo mail in mMailInfoDic.Values)
            {
                // Only status 0 counts as unread; any other value counts as read.
                if (mail.smiStatus == 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// 新增或按ID替换
    /// </summary>
    public void ReSetSingleMailInfo(SingleMailInfo info)
    {
        mMailInfoDic[info.smiID] = info;
    }

    public void DeleteSingleMailInfo(int id)
    {
        mMailInfoDic.Remove(id);
    }

    /// <summary>
    /// 某好友发来的某类邮件, 没有则 null
    /// </summary>
    public SingleMailInfo getMailAboutFriend(int friendId, EMailType type)
    {
        // Dictionary order is not defined, so when several mails match, any one of them may be
        // returned.
        foreach (SingleMailInfo mail in mMailInfoDic.Values)
        {
            if (mail.smiSendID == friendId && mail.smiType == (int)type)
            {
                return mail;
            }
        }
        return null;
    }

    public void SaveMailInfoLocal()
    {
        // Only the values are written; on load each mail's key comes back from its own smiID.
        File.WriteAllText(LocalPath, JsonMapper.ToJson(new List<SingleMailInfo>(mMailInfoDic.Values)));
    }

    private void LoadMailInfoLocal()
    {
        if (!File.Exists(LocalPath))
        {
            return;
        }
        // If the file holds two mails with the same ID, the one read last wins, since
        // ReSetSingleMailInfo overwrites.
        List<SingleMailInfo> mails = JsonMapper.ToObject<List<SingleMailInfo>>(File.ReadAllText(LocalPath));
        if (mails != null)
        {
            foreach (SingleMailInfo mail in mails)
            {
                ReSetSingleMailInfo(mail);
            }
        }
    }
}
