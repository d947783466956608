/*
 * Each public request builds a form with Form and passes it to Send together with an adapter
 * (Typed, Done or its own lambda) that turns the reply into the caller's callback. Send either
 * fails at once or starts the Post coroutine on this object. Post keeps a count of requests in
 * flight behind IsWaiting, parses the reply and rejects replies whose status or errno is not an
 * integer. It then raises NotNetConnect or OnNetCallBack and always hands the parsed data and raw
 * text to the adapter, which decides success with Succ and maps the text with Parse.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

/// <summary>
/// 网络请求层: 每个请求 POST 到 服务器地址+动作名, 表单带 player_id, token 和请求参数;
/// 返回 {"status":1|0,"errno":n,"result":...}, status==1 回调 (true, 数据), 否则 (false, null).
/// 无网络或连接失败时调用 NotNetConnect 并立即回调失败.
/// </summary>
public class BaseNetWork : MonoBehaviour
{
    /// <summary>
    /// 有请求正在进行
    /// </summary>
    public static bool IsWaiting;
    /// <summary>
    /// 网络连接失败
    /// </summary>
    public Callback NotNetConnect;
    /// <summary>
    /// 每个返回的原始 JSON
    /// </summary>
    public CallBackWithParams<string> OnNetCallBack;
    /// <summary>
    /// 邮件列表回调; 置空后未返回的邮件列表不再回调
    /// </summary>
    public CallBackWithParams<bool, rqback_maillist> getEmaillistCallback;

    /// <summary>
    /// The number of Post coroutines started by this instance and not yet answered; IsWaiting is
    /// derived from it after each reply.
    /// </summary>
    private int pending;

    /// <summary>
    /// 服务器地址: 环境变量 GAME_SERVER_URL, 没有则 CommonResource.URL
    /// </summary>
    static string URL
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
                return CommonResource.URL;
            // A value ending in "api" becomes "api/", so Post can append the action name as a path
            // segment; a missing or empty variable falls back to CommonResource.URL unchanged.
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    void Awake()
    {
        // Keeps this object across scene loads, so coroutines running on it are not cut off when a
        // scene changes mid-request.
        DontDestroyOnLoad(gameObject);
    }

    #region 请求
    public void checkVersion(CallBackWithParams<bool, rqback_checkVersion> cb)
    {
        // Any platform other than Android reports itself as "ios" and sends the iOS version
        // numbers.
        bool android = Application.platform == RuntimePlatform.Android;
        Send("checkVersion", Form("platform", android ? "android" : "ios",
            "softwareversion", android ? PrefabManager.Android_softwareversion : PrefabManager.IOS_softwareversion,
            "resversion", android ? PrefabManager.Android_resversion : PrefabManager.IOS_resversion), Typed(cb));
    }

    /// <summary>
    /// 游客登录: 发送设备号, 成功后保存玩家ID, token 和登录方式
    /// </summary>
    public void touristLoginCall(CallBackWithParams<bool> cb)
    {
        string uuid = GameController.Instance.UUID;
        GameController.Instance.UUID = uuid;
        Send("touristLogin", Form("uuid", uuid), Typed<rqback_touristLogin>((succ, rqback) =>
        {
            if (succ)
            {
                // Form reads Player.ID and PrefabManager.token for every later request, so these
                // must be stored before other calls are made.
                Player.ID = rqback.result.player_id;
                PrefabManager.token = rqback.result.token;
                Channel.CurLogin = Channel.LOGIN_TOURIST;
            }
            if (cb != null)
                cb(succ);
        }));
    }

    public void weoxinLoginCall(CallBackWithParams<bool, rqback_touristLogin> cb, string code)
    {
        Send("weixinLogin", Form("code", code, "uuid", Util.DeviceID), Typed(cb));
    }

    public void getPlayerData(CallBackWithParams<bool, rqback_getPlayerData> cb)
    {
        Send("getPlayerData", Form(), Typed(cb));
    }

    /// <summary>
    /// 上传玩家数据 (字段 data: 玩家记录 JSON), 返回服务器保存的记录
    /// </summary>
    public void SyncData2Service(CallBackWithParams<bool, rqback_getPlayerData> cb)
    {
        // This is a snapshot of the static Player fields under the server's names; for example
        // coin takes Player.pumpkin, diamond takes Player.tomato and coinAddition takes
        // Player.pumpkinAddition. It is serialized into the single form field named data.
        rqback_getPlayerData_result data = new rqback_getPlayerData_result
        {
            currentCheckPoint = Player.currentCheckPoint, id = Player.ID, nickName = Player.nickName,
            integral = Player.integral, sigleintefral = Player.sigleintefral, coin = Player.pumpkin, diamond = Player.tomato,
            energy = Player.energy, havedCheckPoints = Player.havedCheckPoints, hp = Player.hp, level = Player.level,
            coinAddition = Player.pumpkinAddition, integralAddition = Player.integralAddition, distance = Player.distance,
            singleDistance = Player.singleDistance, head_img = Player.head_img, decoration = Player.decoration,
            equipment = Player.equipment, isNew = Player.isNew, useprops = Player.useprops, props = Player.props,
            fragment = Player.fragment, rank = Player.rank, contestintegral = Player.contestintegral
        };
        Send("syncPlayerData", Form("data", JsonMapper.ToJson(data)), Typed(cb));
    }

    public void heartbeatCall(CallBackWithParams<bool, rqback_heartbeat> cb)
    {
        Send("heartbeat", Form(), Typed(cb));
    }

    public void challengeCall(CallBackWithParams<bool> cb, int friendId, int curIntegral)
    {
        Send("challenge", Form("friend_id", friendId, "integral", curIntegral), Done(cb));
    }

    public void acceptChallengeCall(CallBackWithParams<bool> cb, int mailId, int curIntegral)
    {
        Send("acceptChallenge", Form("mail_id", mailId, "integral", curIntegral), Done(cb));
    }

    /// <summary>
    /// 掠夺(mode 0)/复仇(mode 1)结果: 抢到碎片即为胜利, 碎片加到本机
    /// </summary>
    public void getPlunderRevengeResultCall(CallBackWithParams<bool, bool> cb, int friendId, int curDistance, int mode)
    {
        Send("getPlunderRevengeResult", Form("friend_id", friendId, "distance", curDistance, "mode", mode),
            Typed<rqback_getPlunderRevengeResult>((succ, rqback) =>
            {
                // A win needs success, a result and at least one goods entry, so a status 1 reply
                // with no goods gives cb(true, false); fragments are added before the callback
                // runs, so the callback already sees them.
                bool win = succ && rqback.result != null && rqback.result.goods != null && rqback.result.goods.Length > 0;
                if (win)
                    foreach (rqback_getPlunderRevengeResult_result_goods goods in rqback.result.goods)
                        DataManager.instance.AddFragment(goods.goods_id, goods.goods_num);
                if (cb != null)
                    cb(succ, win);
            }));
    }

    /// <summary>
    /// 能否挑战: 有回应时 (true, errno), errno 0 可以挑战
    /// </summary>
    public void canChallengeCall(CallBackWithParams<bool, int> cb, int friendId)
    {
        Send("canChallenge", Form("friend_id", friendId), (jd, json) =>
        {
            if (cb != null)
                cb(jd != null, jd == null || Succ(jd) ? 0 : (int)jd["errno"]);
        });
    }

    public void openPlunderRevengeCall(CallBackWithParams<bool> cb, int friendId)
    {
        Send("openPlunderRevenge", Form("friend_id", friendId), Done(cb));
    }

    public void deleteFriendCall(CallBackWithParams<bool> cb, int friendId)
    {
        Send("deleteFriend", Form("friend_id", friendId), Done(cb));
    }

    public void applyFriendCall(CallBackWithParams<bool> cb, int playerId)
    {
        Send("applyFriend", Form("friend_id", playerId), Done(cb));
    }

    /// <summary>
    /// 确认好友 (agree 1 同意, 0 忽略); 失败时也回传返回数据 (errno 16 请求过期)
    /// </summary>
    public void sureAddFriendCall(CallBackWithParams<bool, rqback_sureAddFriend> cb, int mailId, int agree)
    {
        Send("sureAddFriend", Form("mail_id", mailId, "agree", agree), (jd, json) =>
        {
            // The reply is parsed whatever its status, so the caller can read errno on failure; a
            // reply that fails to map still gives (false, null).
            rqback_sureAddFriend rqback = jd != null ? Parse<rqback_sureAddFriend>(json) : null;
            if (cb != null)
                cb(rqback != null && rqback.status == 1, rqback);
        });
    }

    public void getFriendListCall(CallBackWithParams<bool, rqback_FriendList> cb)
    {
        Send("getFriendList", Form(), Typed(cb));
    }

    public void giveCall(CallBackWithParams<bool> cb, int friendId, int propId, int num = 1)
    {
        Send("give", Form("friend_id", friendId, "prop_id", propId, "num", num), Done(cb));
    }

    public void seekHelpCall(CallBackWithParams<bool> cb, int friendId, int propId)
    {
        Send("seekHelp", Form("friend_id", friendId, "prop_id", propId), Done(cb));
    }

    public void deletMail(CallBackWithParams<bool> cb, int smiID)
    {
        Send("deleteMail", Form("mail_id", smiID), Done(cb));
    }

    public void readMail(CallBackWithParams<bool> cb, int smiID, int smiStatus, int smiFunction)
    {
        Send("readMail", Form("mail_id", smiID, "status", smiStatus, "function", smiFunction), Done(cb));
    }

    /// <summary>
    /// 比 lastId 新的邮件; 回调的是返回时的 getEmaillistCallback
    /// </summary>
    public void getEmaillist(CallBackWithParams<bool, rqback_maillist> cb, int lastId)
    {
        getEmaillistCallback = cb;
        // The field is read only when the reply arrives, so clearing or replacing it first drops
        // or redirects that reply, and two overlapping calls both report to the latest callback.
        Send("getMaillist", Form("last_id", lastId), (jd, json) => Typed(getEmaillistCallback)(jd, json));
    }

    public void marqueeCall(CallBackWithParams<bool, string[]> cb)
    {
        Send("marquee", Form(), Typed<rqback_marquee>((succ, rqback) =>
        {
            if (cb != null)
                cb(succ, succ ? rqback.result : null);
        }));
    }

    public void getAllRanklist(CallBackWithParams<bool, rqback_Rank> cb)
    {
        Send("getAllRanklist", Form(), Typed(cb));
    }

    public void getWeekRanklist(CallBackWithParams<bool, rqback_Rank> cb)
    {
        Send("getWeekRanklist", Form(), Typed(cb));
    }

    public void getActRanklist(CallBackWithParams<bool, rqback_Rank> cb)
    {
        Send("getActRanklist", Form(), Typed(cb));
    }

    public void getShoplistCall(CallBackWithParams<bool, rqback_goodsData> cb)
    {
        Send("getShoplist", Form(), Typed(cb));
    }

    /// <summary>
    /// 签到 (flag 0 今天签到, 1 只查询)
    /// </summary>
    public void signinCall(CallBackWithParams<bool, rqback_Signin> cb, int flag)
    {
        Send("signin", Form("flag", flag), Typed(cb));
    }

    public void signamendedCall(CallBackWithParams<bool, rqback_Signin> cb)
    {
        Send("signamended", Form(), Typed(cb));
    }

    /// <summary>
    /// 兑换码: 成功回调奖励ID
    /// </summary>
    public void invitationcodeCall(CallBackWithParams<bool, int> cb, string code)
    {
        Send("invitationcode", Form("code", code), (jd, json) =>
        {
            // Succ short-circuits on a null reply before ContainsKey is reached; a missing or
            // non-integer result, such as a string, gives (false, 0).
            JsonData result = Succ(jd) && jd.ContainsKey("result") ? jd["result"] : null;
            bool succ = result != null && result.IsInt;
            if (cb != null)
                cb(succ, succ ? (int)result : 0);
        });
    }

    public void fragmentssyntheticCall(CallBackWithParams<bool> cb, int fragmentId, int count)
    {
        Send("fragmentssynthetic", Form("fragment_id", fragmentId, "count", count), Done(cb));
    }
    #endregion

    /// <summary>
    /// 表单: player_id, token, 再加 名,值 成对的参数
    /// </summary>
    WWWForm Form(params object[] fields)
    {
        WWWForm form = new WWWForm();
        form.AddField("player_id", Player.ID);
        form.AddField("token", PrefabManager.token);
        // Names and values alternate, so Form("friend_id", 7, "num", 1) adds friend_id=7 and num=1
        // after player_id and token; an odd trailing name is dropped because the loop needs both
        // items of a pair.
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            form.AddField((string)fields[i], Convert.ToString(fields[i + 1]));
        }
        return form;
    }

    /// <summary>
    /// 发送请求; done(返回, 原始JSON), 失败时返回为 null
    /// </summary>
    void Send(string action, WWWForm form, Action<JsonData, string> done)
    {
        if (!Util.NetAvailable)
        {
            if (NotNetConnect != null)
                NotNetConnect();
            // Without a network the callback runs synchronously, before Send returns, and no
            // coroutine starts, so pending and IsWaiting stay unchanged.
            done(null, null);
            return;
        }
        StartCoroutine(Post(URL + action, form, done));
    }

    IEnumerator Post(string url, WWWForm form, Action<JsonData, string> done)
    {
        pending++;
        // With two overlapping requests the count goes 1, 2, and then back to 1 after the first
        // reply, so IsWaiting stays true until the last reply comes in.
        IsWaiting = true;
        WWW www = new WWW(url, form);
        yield return www;
        pending--;
        IsWaiting = pending > 0;
        JsonData jd = null;
        if (www.error == null)
        {
            try
            {
                jd = JsonMapper.ToObject(www.text);
                // Any exception from parsing or from the key lookups lands in the catch, so
                // malformed JSON and replies without status or errno are both treated like a
                // failed connection.
                if (!jd["status"].IsInt || !jd["errno"].IsInt)
                    jd = null;
            }
            catch (Exception)
            {
                jd = null;
            }
        }
        if (jd == null)
        {
            Debug.LogWarning(url + ": " + (www.error ?? www.text));
            if (NotNetConnect != null)
                NotNetConnect();
        }
        else if (OnNetCallBack != null)
        {
            // This receives the raw text of every well-formed reply, including those with status
            // 0.
            OnNetCallBack(www.text);
        }
        // The adapter is called exactly once per Post, and it gets the text only when the reply
        // parsed.
        done(jd, jd != null ? www.text : null);
    }

    static bool Succ(JsonData jd)
    {
        return jd != null && (int)jd["status"] == 1;
    }

    static T Parse<T>(string json) where T : class
    {
        try
        {
            // Turning an empty-string result into null lets replies whose result is "" map instead
            // of failing; only the form without spaces around the colon is matched.
            return JsonMapper.ToObject<T>(json.Replace("\"result\":\"\"", "\"result\":null"));
        }
        catch (Exception e)
        {
            Debug.LogWarning(typeof(T).Name + ": " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// 成功时解析为 T 回调 (true, T), 否则 (false, null)
    /// </summary>
    static Action<JsonData, string> Typed<T>(CallBackWithParams<bool, T> cb) where T : class
    {
        return (jd, json) =>
        {
            // Parsing happens only on status 1, and success is reported only if mapping produced
            // an object, so a status 1 reply that fails to map gives (false, null).
            T rqback = Succ(jd) ? Parse<T>(json) : null;
            if (cb != null)
                cb(rqback != null, rqback);
        };
    }

    static Action<JsonData, string> Done(CallBackWithParams<bool> cb)
    {
        return (jd, json) =>
        {
            if (cb != null)
                cb(Succ(jd));
        };
    }
}
