/*
 * Boots the game and keeps one controller alive across scenes. On Start it creates helper objects,
 * the network component and the loading UI, then either checks for resource updates or goes
 * straight to loading local data. An update downloads zip packs one file at a time, unzips them
 * and records each version; DataManager then loads game data, and the Main scene loads
 * asynchronously while FixedUpdate drives the progress bar. loadingUI is shared by every loading
 * phase and is set to null when a phase hands off, so the next phase opens a fresh one. Battle,
 * login, heartbeat, prop, currency and head-image handlers work on top of this.
 */
using UnityEngine;
using Junfine.Debuger;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;

public class GameController : MonoBehaviour
{
    public const string MAIN_SCENCE = "Main";
    public const string LIGHTMAP_SCENCE = "LightMap";

    private const int BASEWIDTH = 640;  //宽
    private const int BASEHEIGHT = 1136; //高

    /// <summary>
    /// Set by EnterBattle and read by OnBattleOver to choose which server call settles the battle.
    /// </summary>
    public battleEnum curBattleEnum;
    private int friendId;
    /// <summary>
    /// Set by EnterBattle; Challenge settlement reads its smiID, and the result callbacks set it
    /// back to null.
    /// </summary>
    private SingleMailInfo mail;

    [HideInInspector]
    public int curIntegral;//当前关卡获得的积分
    [HideInInspector]
    public int curDistance;

    /// <summary>
    /// In-memory cache of head textures keyed by URL; DownloadHeadImg fills it and SetHeadImg reads
    /// it.
    /// </summary>
    private System.Collections.Hashtable Heads = new System.Collections.Hashtable();

    public static GameController Instance;
    /// <summary>
    /// Instance is assigned in the constructor, so it points at the most recently constructed
    /// controller.
    /// </summary>
    public GameController()
    {
        Instance = this;
    }

    private BaseNetWork gameNet;
    /// <summary>
    /// Looks up a BaseNetWork in the scene only while the field is still null; InitGameNet normally
    /// fills the field first, and this class's own methods use the field directly.
    /// </summary>
    public BaseNetWork GameNet
    {
        get
        {
            if (gameNet == null)
            {
                gameNet = FindObjectOfType<BaseNetWork>();
            }
            return gameNet;
        }
    }
    private LoadingUI loadingUI;

    /// <summary>
    /// Resource versions from the last check that are still waiting; NextVersion takes them one at
    /// a time.
    /// </summary>
    private Queue<rqback_checkVersion_resource> versionQueue;
    /// <summary>
    /// URLs of the files of curVersion that have not been downloaded yet.
    /// </summary>
    private Queue<string> loadQue;
    /// <summary>
    /// The version whose files are in loadQue; its resversion is stored once that queue drains.
    /// </summary>
    private rqback_checkVersion_resource curVersion;
    private WWW www;
    /// <summary>
    /// Last server errno that was handled; the same errno arriving again is ignored until
    /// OnOtherLogin resets this to 0.
    /// </summary>
    private int curErro = 0;
    /// <summary>
    /// File count of the current version, used as the denominator of the update progress.
    /// </summary>
    private int resouceNum = 0;

    void Awake()
    {
        Debuger.enableLog = false;
        Debuger.Log("GameController Awake");
        // The controller must outlive scene changes, because it starts scene loads and runs
        // coroutines and FixedUpdate polling across them.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Debuger.Log("GameController Start");
        Init();
    }

    void OnEnable()
    {
        Debuger.Log("GameController Enable");
    }

    /// <summary>
    /// Network and loading UI are created before CheckVersion, which uses both gameNet and
    /// loadingUI.
    /// </summary>
    void Init()
    {
        new GameObject("UmengManager",typeof(UmengManager));
        new GameObject("AndriodClass",typeof(AndroidNativeClass),typeof(PayHelper));
        // A positive stage is reset to 0, so OnEnterGame starts again from the login UI.
        if (PrefabManager.ingame > 0)
        {
            PrefabManager.ingame = 0;
        }
        Util.IniNew();
        InitGameNet();
        InitUI();

        // Without a network the update check is skipped and local data loads at once.
        if (Util.NetAvailable)
        {
            CheckVersion();
        }
        else
        {
            InitData();
        }
    }

    void InitUI()
    {
        UIController.Instance.InitUIEffect();
        UIController.Instance.InitUIRole();

        if (loadingUI == null)
        {
            loadingUI = UIController.Instance.ShowLoadingUI();
        }
        loadingUI.SetMsg("准备载入资源...");
    }

    /// <summary>
    /// 初始化网络.
    /// </summary>
    void InitGameNet()
    {
        GameObject gb = new GameObject();
        gb.name = "_base";
        gameNet = gb.AddComponent<BaseNetWork>();
        gameNet.NotNetConnect = OnNotNetConnect;
        gameNet.OnNetCallBack = OnNetCallBack;
    }

    /// <summary>
    /// Handles errors for every network reply. Only status 0 counts as an error. Its errno is shown
    /// once: a repeat of the last errno returns early. Only the token-failure errno opens an alert;
    /// any other errno is just recorded. Replies with any other status are ignored here.
    /// </summary>
    void OnNetCallBack(string json)
    {
        // An empty result string becomes a JSON null before parsing, e.g.
        // {"status":0,"errno":3,"result":""} becomes {"status":0,"errno":3,"result":null}.
        json = json.Replace("\"result\":\"\"", "\"result\":null");
        Debuger.Log("OnNetCallBack:" + json);
        JsonData jd = JsonMapper.ToObject(json);
        if (jd != null)
        {
            if ((int)jd["status"] == 0)
            {
                int errno = (int)jd["errno"];
                if (errno == curErro)
                {
                    return;
                }
                curErro = errno;
                switch (errno)
                {
                    case (int)ERRORNO.Token验证失败:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "您的账号在另一设备登录，被迫下线!", OnOtherLogin);
                        break;
                }
                return;
            }
        }
    }
    /// <summary>
    /// The button value is ignored; the error state is reset and the app quits.
    /// </summary>
    void OnOtherLogin(bool nimei)
    {
        curErro = 0;
        Application.Quit();
    }
    void OnNotNetConnect()
    {
        Debuger.Log("网络连接失败...");
    }
    /// <summary>
    /// 进行更新检查.
    /// </summary>
    void CheckVersion()
    {
        if (loadingUI == null)
        {
            loadingUI = UIController.Instance.ShowLoadingUI();
        }
        loadingUI.SetMsg("检查更新...");
        gameNet.checkVersion(OnCheckVersionCallBack);
    }

    /// <summary>
    /// upgrade 0 continues to data loading, 1 shows an alert with no callback so startup goes no
    /// further, and 2 queues resource versions for download. A failed check still continues with
    /// local data after dropping loadingUI.
    /// </summary>
    void OnCheckVersionCallBack(bool succ, rqback_checkVersion rqback)
    {
        if (!succ)//检查更新失败...
        {
            loadingUI = null;
            InitData();
            return;
        }
        switch (rqback.result.upgrade)
        {
            case 0://正常
                InitData();
                break;
            case 1://强制升级
                UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "当前版本过低!", null);
                break;
            case 2://有资源需要升级
                Debuger.Log("更新资源");
                rqback_checkVersion_resource[] res = rqback.result.resource;
                // A null resource array counts as zero entries.
                int rlen = res != null ? res.Length : 0;
                // The queue is created only when there are entries and is cleared to drop
                // leftovers from an earlier check. With no entries, DownLoadResource finds nothing
                // queued and finishes.
                if (rlen > 0 && versionQueue == null)
                {
                    versionQueue = new Queue<rqback_checkVersion_resource>();
                }
                if (versionQueue != null)
                {
                    versionQueue.Clear();
                }
                for (int i = 0; i < rlen; i++)
                {
                    versionQueue.Enqueue(res[i]);
                }
                DownLoadResource();
                break;
        }
    }

    /// <summary>
    /// Runs as a step loop. Each call starts one LoadResource download, and a successful download
    /// calls back here. When a version's file queue is empty, its resversion is stored and the next
    /// version's files are queued. When no files remain, DownLoadResourceFinish hands over to data
    /// loading.
    /// </summary>
    void DownLoadResource()
    {
        if (loadQue == null || loadQue.Count == 0)
        {
            // A version is recorded once all its files are in; a failed one is offered again at the next start.
            if (curVersion != null)
            {
                int resversion = curVersion.resversion;
                // Every platform other than Android stores into IOS_resversion.
                if (Application.platform == RuntimePlatform.Android)
                {
                    PrefabManager.Android_resversion = resversion;
                }
                else
                {
                    PrefabManager.IOS_resversion = resversion;
                }
            }
            // curVersion is assigned even when null, so after the last version the recording block
            // above does not run again.
            rqback_checkVersion_resource res = curVersion = NextVersion();
            if (res != null)
            {
                if (loadQue == null)
                {
                    loadQue = new Queue<string>();
                }
                // The count restarts for each version, so progress is measured within the current
                // version.
                resouceNum = res.resdata.Length;
                for (int j = 0; j < resouceNum; j++)
                {
                    loadQue.Enqueue(res.resdata[j]);
                }
            }
        }
        if (loadQue != null && loadQue.Count > 0)
        {
            if (loadingUI == null)
            {
                loadingUI = UIController.Instance.ShowLoadingUI();
            }
            // Progress is taken before dequeuing. With 4 files and 3 still queued it shows (1/4)
            // and a Schedule of 0.25, so the first file shows 0/4.
            int nowResouceNum = resouceNum - loadQue.Count;
            float sc = nowResouceNum * 1.0f / resouceNum;
            loadingUI.SetMsg("正在更新资源...(" + nowResouceNum + "/" + resouceNum + ")");
            loadingUI.Schedule = sc;
            StartCoroutine(LoadResource(loadQue.Dequeue()));
        }
        else
        {
            DownLoadResourceFinish();
        }
    }

    /// <summary>
    /// Clearing loadingUI makes InitData's callbacks open a new loading UI.
    /// </summary>
    void DownLoadResourceFinish()
    {
        loadingUI = null;
        InitData();
    }

    rqback_checkVersion_resource NextVersion()
    {
        if (versionQueue != null && versionQueue.Count > 0)
        {
            return versionQueue.Dequeue();
        }
        return null;
    }

    /// <summary>
    /// Downloads one pack, writes it under Util.getfilePath(), unzips it into the same folder and
    /// deletes the archive, then calls DownLoadResource for the next file. Any failure ends the
    /// update through DownLoadResourceFinish.
    /// </summary>
    IEnumerator LoadResource(string mes)
    {
        www = new WWW(mes);
        yield return www;
        if (www.error != null)
        {
            // The update stops here and the game goes on with the resources it has.
            Debuger.LogError(www.error);
            DownLoadResourceFinish();
            yield break;
        }
        if (www.isDone)
        {
            Debuger.Log("load Done");
            // The local name is the URL's last segment, e.g. a URL ending in /pack2.zip is saved
            // as pack2.zip.
            string filename = Path.GetFileName(mes);
            Debuger.Log(Util.getfilePath() + "/" + filename);
            File.WriteAllBytes(Util.getfilePath() + "/" + filename, www.bytes);
            Debuger.Log("decompress");
            string error;
            if (Util.UnZipFile(Util.getfilePath() + "/" + filename, Util.getfilePath() + "/", out error))
            {
                File.Delete(Util.getfilePath() + "/" + filename);
            }
            else
            {
                // When unzip fails, the archive stays on disk and the update stops here.
                Debuger.LogError(error);
                DownLoadResourceFinish();
                yield break;
            }
            DownLoadResource();
        }
    }

    /// <summary>
    /// DataManager loads the data and reports back through OnLocalDataLoading and Finish, which
    /// ends in the Main scene load.
    /// </summary>
    void InitData()
    {
        GameObject gb = new GameObject();
        gb.name = "_data";
        DataManager dm = gb.AddComponent(typeof(DataManager)) as DataManager;
        dm.OnLoading = OnLocalDataLoading;
        dm.Finish = OnLocalDataLoadFinish;
    }

    /// <summary>
    /// Called once when a scene load reaches 100 percent, then set to null.
    /// </summary>
    Callback onScenceLoadFinish;

    /// <summary>
    /// 进行场景跳转.
    /// </summary>
    /// <param name="scenceName">Scence name.</param>
    public void LoadScence(string scenceName, Callback callback = null)
    {
        onScenceLoadFinish = callback;
        if (loadingUI == null)
        {
            loadingUI = UIController.Instance.ShowLoadingUI();
        }
        loadingUI.SetMsg("正在载入场景...");
        curScenceName = scenceName;
    }

    static string curScenceName = string.Empty;

    /// <summary>
    /// First starts any pending scene load, then moves the displayed percent dP toward the target
    /// toP by one per fixed step, so the bar never jumps. When dP reaches 100, it clears the
    /// operation, runs the callback once and destroys the loading UI.
    /// </summary>
    void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(curScenceName) && gameObject.activeInHierarchy)
        {
            // The displayed progress restarts at 0 for each new load.
            dP = 0;
            Debuger.Log("LoadScence:" + curScenceName);
            StartCoroutine(doLoadScence(curScenceName));
            // Clearing the name ensures the load starts only once.
            curScenceName = string.Empty;
        }
        if (asyncOp == null) return;

        toP = asyncOp.progress;

        // Unity's progress stops at 0.9 while activation is held back. Below that it is scaled to
        // a percent, e.g. 0.45 gives 45; at 0.9 activation is allowed and the target becomes 100.
        if (toP < 0.9f)
        {
            toP *= 100;
        }
        else
        {
            // Any progress from 0.9 up to below 1 sets activation on; once true it stays true.
            asyncOp.allowSceneActivation |= toP < 1;
            toP = 100;
        }
        if (dP < toP)
        {
            dP++;
            if (loadingUI != null)
            {
                loadingUI.Schedule = (dP / 100.0f);
            }
        }

        if (Math.Abs(dP - 100) < 0.1f)
        {
            asyncOp = null;
            if (onScenceLoadFinish != null)
            {
                onScenceLoadFinish();
            }
            onScenceLoadFinish = null;
            UIController.Instance.DestroyLoadingUI();
            this.loadingUI = null;
        }
    }

    private AsyncOperation asyncOp;
    /// <summary>
    /// toP is the target percent from the load; dP is the percent shown.
    /// </summary>
    private float toP, dP;

    IEnumerator doLoadScence(string nameStr)
    {
        Debuger.Log("doLoadScence:" + nameStr);
        asyncOp = Application.LoadLevelAsync(nameStr);
        // Activation stays off until FixedUpdate allows it at 0.9, so the bar can fill before the
        // scene switches.
        asyncOp.allowSceneActivation = false;
        yield return asyncOp;
    }

    /// <summary>
    /// 本地数据加载.
    /// </summary>
    /// <param name="finish">Finish.</param>
    /// <param name="finishmax">Finishmax.</param>
    void OnLocalDataLoading(int finish, int finishmax)
    {
        // Example: finish 3 of finishmax 12 gives a Schedule of 0.25.
        float sc = finish * 1.0f / finishmax;
        if (loadingUI == null)
        {
            loadingUI = UIController.Instance.ShowLoadingUI();
        }
        loadingUI.SetMsg("正在载入游戏数据...(" + finish + "/" + finishmax + ")");
        loadingUI.Schedule = sc;
    }

    /// <summary>
    /// 数据加载完成.
    /// </summary>
    void OnLocalDataLoadFinish()
    {
        // NotificationManager is added to DataManager's object, then the SDK starts, then the Main
        // scene loads.
        DataManager.instance.gameObject.AddComponent(typeof(NotificationManager));
        SDKHandler.Init();
        LoadScence(MAIN_SCENCE);
    }

    void OnErrorHandle(string mes)
    {
        Debuger.LogError(mes);
    }

    #region 战斗
    GameObject senceData;
    CallBackWithParams<bool> OnBattleOverCallback;
    /// <summary>
    /// 进入战斗
    /// </summary>
    public void EnterBattle(battleEnum en, int f, SingleMailInfo m)
    {
        if (!Player.isCanPlay())
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "活力值不足!", null);
            return;
        }
        curBattleEnum = en;
        friendId = f;
        mail = m;
        StopHeartbeat();
        UIController.Instance.HideMainUI();
        UIController.Instance.DestroySecendUI();
        if (loadingUI == null)
        {
            loadingUI = UIController.Instance.ShowLoadingUI();
        }
        loadingUI.SetMsg("准备载入数据...");
        senceData = new GameObject();
        senceData.name = "_senceData";
        SenceDataManager sd = senceData.AddComponent(typeof(SenceDataManager)) as SenceDataManager;
        sd.onLoadProgressEvent = OnScenceDataLoading;
        sd.finishLoadDataEvent = OnScenceDataLoadFinish;
    }

    /// <summary>
    /// 场景数据载入.
    /// </summary>
    /// <param name="finish">Finish.</param>
    /// <param name="finishmax">Finishmax.</param>
    void OnScenceDataLoading(int finish, int finishmax)
    {
        // There is no null check here; it uses the loadingUI that EnterBattle created.
        float sc = finish * 1.0f / finishmax;
        loadingUI.SetMsg("正在载入游戏场景数据...(" + finish + "/" + finishmax + ")");
        loadingUI.Schedule = sc;
    }

    /// <summary>
    /// 场景数据完成.
    /// </summary>
    void OnScenceDataLoadFinish()
    {
        LoadScence(LIGHTMAP_SCENCE);
    }
    #endregion

    #region 预制体
    /// <summary>
    /// Static cache of loaded prefab assets, not of instances, keyed by Resources path. Only
    /// successful loads are cached, so a missing path is looked up again on every call.
    /// </summary>
    private static Dictionary<string, GameObject> objPool = new Dictionary<string, GameObject>();
    /// <summary>
    /// 载入Prefab游戏物体.
    /// </summary>
    /// <returns>The prefab.</returns>
    public static GameObject LoadPrefab(string path, Transform parent, bool autoShow = true)
    {
        GameObject obj = null;
        if (!objPool.ContainsKey(path))
        {
            obj = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (obj != null)
            {
                objPool.Add(path, obj);
            }
        }
        else
        {
            obj = objPool[path];
        }
        if (autoShow)
        {
            obj = GameObject.Instantiate(obj) as GameObject;
            if (parent != null)
            {
                obj.transform.parent = parent;
            }
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
        }
        return obj;
    }

    /// <summary>
    /// Only drops the cache entry so the next load reads from Resources again; instances already
    /// created are left as they are.
    /// </summary>
    public static void RemovePrefab(string path)
    {
        if (objPool.ContainsKey(path))
        {
            objPool.Remove(path);
        }
    }
    #endregion

    #region 游戏中方法
    /// <summary>
    /// 注销.
    /// </summary>
    public void Logout()
    {
        string nimeicont = "注销账号将删除游戏数据，是否注销？";
        UIController.Instance.ShowAlertUI("UI/Alert_yesnoUI", "提示", nimeicont, OnSure2Logout);
    }
    /// <summary>
    /// 注销确定
    /// </summary>
    /// <param name="sure"></param>
    void OnSure2Logout(bool sure)
    {
        if (!sure)
        {
            return;
        }
        if (Util.NetAvailable) gameNet.SyncData2Service(null);
        StopHeartbeat();
        UIController.Instance.DestroyAll();
        ClearLocalData();
        LoadScence(MAIN_SCENCE);
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll also removes the stored deviceid and the daily lucky-draw date.
    /// </summary>
    public void ClearLocalData()
    {
        Util.ClearFriendData();
        Util.ClearMailData();
        Util.ClearAllrankData();
        Util.ClearWeekrankData();
        Util.ClearActrankData();
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void OnEnterGame()
    {
        switch (PrefabManager.ingame)
        {
            case 0:
                PrefabManager.ingame = 1;
                UIController.Instance.ShowSecendUI("UI/LoginUI", false);
                break;
            case 1:
                PrefabManager.ingame = 2;
                string prefKey = "SHOW_LUCYDRAWUI";
                string reTime = PlayerPrefs.GetString(prefKey);
                // Dates are compared as short-date strings in the current culture. The lucky draw
                // shows only when the stored string differs from today's.
                string nowTime = DateTime.Now.ToShortDateString();
                if (nowTime.Equals(reTime))
                {
                    UIController.Instance.ShowMainUI();
                }
                else
                {
                    PlayerPrefs.SetString(prefKey, nowTime);
                    UIController.Instance.ShowSecendUI("UI/LucydrawUI", true);
                }
                break;
            case 2:
                UIController.Instance.ShowMainUI();
                break;
        }
    }

    /// <summary>
    /// 战斗结算.
    /// </summary>
    public void OnBattleOver(CallBackWithParams<bool> onCallback)
    {
        OnBattleOverCallback = onCallback;
        switch (curBattleEnum)
        {
            case battleEnum.Dekaron:
                if (curIntegral > 0)
                {
                    gameNet.challengeCall(null, friendId, curIntegral);
                }
                break;
            case battleEnum.Challenge:
                if (curIntegral > 0)
                {
                    // Challenge needs the mail passed to EnterBattle, because its smiID is read
                    // here.
                    gameNet.acceptChallengeCall(OnAcceptChallengeCall, mail.smiID, curIntegral);
                }
                break;
            case battleEnum.Plunder:
                gameNet.getPlunderRevengeResultCall(OnGetPlunderRevengeResultCall, friendId, curDistance, 0);
                break;
            case battleEnum.Revenge:
                gameNet.getPlunderRevengeResultCall(OnGetPlunderRevengeResultCall, friendId, curDistance, 1);
                break;
            case battleEnum.Contest:
                Player.contestintegral += curIntegral;
                gameNet.SyncData2Service(OnSyncContest);
                break;
            default:
                if (OnBattleOverCallback != null)
                {
                    OnBattleOverCallback(false);
                    OnBattleOverCallback = null;
                }
                break;
        }
    }
    /// <summary>
    /// On success the mail is marked status 2, removed from the mail store and saved; mail is
    /// cleared in every case.
    /// </summary>
    void OnAcceptChallengeCall(bool succ)
    {
        if(succ && mail != null)
        {
            mail.smiStatus = 2;
            MailDataClass.Instance.DeleteSingleMailInfo(mail.smiID);
            MailDataClass.Instance.SaveMailInfoLocal();
        }
        mail = null;
    }
    /// <summary>
    /// The callback gets the win flag first; mail handling then applies to Revenge only.
    /// </summary>
    void OnGetPlunderRevengeResultCall(bool succ, bool win)
    {
        if (OnBattleOverCallback != null)
        {
            OnBattleOverCallback(win);
            OnBattleOverCallback = null;
        }
        if (curBattleEnum != battleEnum.Revenge)
        {
            return;
        }
        if (succ && mail != null)
        {
            mail.smiStatus = 2;
            MailDataClass.Instance.DeleteSingleMailInfo(mail.smiID);
            MailDataClass.Instance.SaveMailInfoLocal();
        }
        mail = null;
    }
    void OnSyncContest(bool succ, rqback_getPlayerData rqback)
    {
        if (succ)
        {
            DataManager.instance.OnSyncPlayerData(succ, rqback);
        }
    }
    #endregion

#region 微信
    public void OnWeiXinLogin(string code)
    {
        gameNet.weoxinLoginCall(OnOnWeiXinLoginCallback, code);
    }
    /// <summary>
    /// For a tourist login the user chooses: yes keeps local data and uploads it, no wipes it, sets
    /// stage 1 and downloads server data. Otherwise local data is uploaded only when the server's
    /// uuid matches Util.DeviceID. Both paths store login type, player id and token before the
    /// network call.
    /// </summary>
    void OnOnWeiXinLoginCallback(bool succ, rqback_touristLogin rqback)
    {
        if (succ)
        {
            if (Channel.CurLogin.Equals("login_tourist"))
            {
                UIController.Instance.ShowAlertUI("UI/Alert_yesnoUI", "提示", "已存在游客玩家数据，是否同步到当前微信账号？", (bool t) =>
                {
                    if (!t)
                    {
                        ClearLocalData();
                        // Stage 1 makes OnEnterGame, called from OnGetPlayerData, skip the login
                        // UI.
                        PrefabManager.ingame = 1;
                    }
                    Channel.CurLogin = "login_weixin";
                    Player.ID = rqback.result.player_id;
                    PrefabManager.token = rqback.result.token;
                    if (t)
                    {
                        gameNet.SyncData2Service(OnGetPlayerData);
                    }
                    else
                    {
                        gameNet.getPlayerData(OnGetPlayerData);
                    }
                });
            }
            else
            {
                Channel.CurLogin = "login_weixin";
                Player.ID = rqback.result.player_id;
                PrefabManager.token = rqback.result.token;
                string uuid = rqback.result.uuid;
                if (uuid.Equals(Util.DeviceID))
                {
                    gameNet.SyncData2Service(OnGetPlayerData);
                }
                else
                {
                    gameNet.getPlayerData(OnGetPlayerData);
                }
            }
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "登录失败!", null);
        }
    }
#endregion
    /// <summary>
    /// 游戏数据.
    /// </summary>
    /// <param name="succ">If set to <c>true</c> succ.</param>
    /// <param name="rqback">Rqback.</param>
    public void OnGetPlayerData(bool succ, rqback_getPlayerData rqback)
    {
        // OnEnterGame runs before the success check, so the UI stage advances even when the
        // request failed.
        OnEnterGame();
        if (succ)
        {
            DataManager.instance.SyncData();
            DataManager.instance.OnSyncPlayerData(succ, rqback);
        }
        if (MainTop.Instance != null)
        {
            MainTop.Instance.UpdateData();
        }
    }
    /// <summary>
    /// 启动同步
    /// </summary>
    public void StartHearbeat()
    {
        // The IsInvoking check prevents a second repeating timer; the first beat comes after 5
        // seconds, then one every 5 seconds.
        if (Util.NetAvailable && !IsInvoking("OnHeartbeat"))
        {
            InvokeRepeating("OnHeartbeat", 5.0F, 5.0F);
        }
    }

    void OnHeartbeat()
    {
        gameNet.heartbeatCall(OnHeartbeatCallBack);
    }

    /// <summary>
    /// Runs each server command in order: 0 syncs mail, 1 syncs friends, 2 updates contest state
    /// only when it changed, and any other code uploads all data. IsWaiting is cleared before each
    /// sync request.
    /// </summary>
    void OnHeartbeatCallBack(bool succ, rqback_heartbeat rqback)
    {
        if (succ)
        {
            rqback_heartbeat_result_Command[] commands = rqback.result.commandlist;
            if (commands == null)
            {
                return;
            }
            foreach (var item in commands)
            {
                switch (item.command)
                {
                    case 0:
                        Debug.Log(item.body.unread);
                        BaseNetWork.IsWaiting = false;
                        DataManager.instance.SyncMailData(OnMailCallback);
                        break;
                    case 1:
                        BaseNetWork.IsWaiting = false;
                        DataManager.instance.SyncFriendsData();
                        break;
                    case 2:
                        bool start = item.body.started;
                        if (start != DataManager.instance.IsContestTime)
                        {
                            DataManager.instance.IsContestTime = start;
                            if (MainUI.Instance.gameObject.activeSelf)
                            {
                                MainUI.Instance.CheckRank();
                            }
                        }
                        break;
                    default:
                        Debuger.Log("OnHeartbeatCallBack 同步数据:" + PrefabManager.ingame);
                        BaseNetWork.IsWaiting = false;
                        if (gameNet != null)
                        {
                            gameNet.SyncData2Service(null);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the mail marker only while the main UI exists and is active.
    /// </summary>
    void OnMailCallback()
    {
        if (MainUI.Instance != null && MainUI.Instance.gameObject.activeSelf)
        {
            MainUI.Instance.CheckMail();
        }
    }

    /// <summary>
    /// 停止同步
    /// </summary>
    void StopHeartbeat()
    {
        if (IsInvoking("OnHeartbeat"))
        {
            CancelInvoke("OnHeartbeat");
        }
    }
    /// <summary>
    /// 获取玩家数据
    /// </summary>
    public void SyncPlayerData()
    {
        gameNet.getPlayerData(OnSyncPlayerData);
    }
    /// <summary>
    /// 玩家数据返回
    /// </summary>
    /// <param name="succ"></param>
    /// <param name="rqback"></param>
    public void OnSyncPlayerData(bool succ, rqback_getPlayerData rqback)
    {
        if (succ)
        {
            if (MainTop.Instance != null)
            {
                MainTop.Instance.UpdateData();
            }
            DataManager.instance.OnSyncPlayerData(succ, rqback);
        }
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="p"></param>
    public void PayProp(Prop p, Callback ckFun, int num = 1)
    {
        int pumpkinPrice, tomatoPrice, RMBPrice;
        DataManager.instance.getPropPrice(p, out pumpkinPrice, out tomatoPrice, out RMBPrice);
        if (pumpkinPrice > 0)
        {
            if (Player.pumpkin >= pumpkinPrice * num)
            {
                Player.pumpkin -= pumpkinPrice * num;
                MainTop.Instance.UpdateData();
                Umeng.GA.Buy(p.item_id.ToString(), 1, pumpkinPrice);
                if (ckFun != null)
                {
                    ckFun();
                }
            }
            else
            {
                UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "南瓜不足!", null);
            }
        }
        else if (tomatoPrice > 0)
        {
            if (Player.tomato >= tomatoPrice * num)
            {
                Player.tomato -= tomatoPrice * num;
                MainTop.Instance.UpdateData();
                Umeng.GA.Buy(p.item_id.ToString(), 1, tomatoPrice);
                if (ckFun != null)
                {
                    ckFun();
                }
            }
            else
            {
                UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "番茄不足!", null);
            }
        }
        else if (RMBPrice > 0)
        {
            SDKHandler.purchaseproducts(p, ckFun);
        }
    }
    /// <summary>
    /// 更新南瓜数量.
    /// </summary>
    /// <param name="num">Number.</param>
    public void UpdatePumpkin(int num)
    {
        if (num > 0)
        {
            Player.pumpkin += num;
            UIController.Instance.ShowTxt(string.Format("[00ff00]获得{0}南瓜![-]", num));
        }
        else
        {
            num = Mathf.Abs(num);
            if (num > 0)
            {
                num = Mathf.Min(num, Player.pumpkin);
            }
            else
            {
                num = Player.pumpkin;
            }
            Player.pumpkin -= num;
            if (num > 0)
            {
                UIController.Instance.ShowTxt(string.Format("[ff0000]消耗{0}南瓜![-]", num));
            }
        }
    }
    /// <summary>
    /// 更新番茄数量.
    /// </summary>
    /// <param name="num">Number.</param>
    public void UpdateTomato(int num)
    {
        if (num > 0)
        {
            Player.tomato += num;
            UIController.Instance.ShowTxt(string.Format("[00ff00]获得{0}番茄![-]", num));
        }
        else
        {
            num = Mathf.Abs(num);
            if (num > 0)
            {
                num = Mathf.Min(num, Player.tomato);
            }
            else
            {
                num = Player.tomato;
            }
            Player.tomato -= num;
            if (num > 0)
            {
                UIController.Instance.ShowTxt(string.Format("[ff0000]消耗{0}番茄![-]", num));
            }
        }
    }
    /// <summary>
    /// 获得道具
    /// </summary>
    public void OnGetProp(int id, int num)
    {
        Prop p = DataManager.instance.getPropbyID(id);
        if (p == null)
        {
            return;
        }
        if (p.Buy.rmb > 0)//商城购买
        {
            StoreProp sp = DataManager.instance.getStoreProp(id);
            if (sp != null)
            {
                Player.tomato += sp.tomato * num;
                // Items whose icon name contains mianfei are also recorded through AddFreeProp.
                if (p.item_icon.Contains("mianfei"))
                {
                    DataManager.instance.AddFreeProp(p.item_id);
                }
                MainTop.Instance.UpdateData();
                return;
            }
        }
        bool isProp = true;
        immediateAttribute ia = p.Propertyvalue.instant_attribute;
        if (ia.pumpkin > 0)
        {
            Player.pumpkin += ia.pumpkin * num;
            isProp = false;
        }
        if (ia.tomato > 0)
        {
            Player.tomato += ia.tomato * num;
            isProp = false;
        }
        if (ia.manua > 0)
        {
            Player.energy += ia.manua * num;
            isProp = false;
        }
        if (isProp)
        {
            DataManager.instance.AddProp(p.item_id, num);
        }
        if (p.item_icon.Contains("mianfei"))
        {
            DataManager.instance.AddFreeProp(p.item_id);
        }

        MainTop.Instance.UpdateData();
    }


    public void SetHeadImg(string url, UITexture texture)
    {
        if (Heads.ContainsKey(url))
        {
            texture.mainTexture = Heads[url] as Texture2D;
        }
        else
        {
            StartCoroutine(DownloadHeadImg(url, texture));
        }
    }

    IEnumerator DownloadHeadImg(string url, UITexture texture)
    {
        string path = Util.getfilePath() + "/head_" + url.GetHashCode() + ".png";
        Debuger.Log("头像路径:" + path);
        WWW www = new WWW(File.Exists(path) ? "file://" + path : url);
        Debuger.Log(www.url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debuger.Log("头像下载失败:" + www.error);
        }
        else
        {
            texture.mainTexture = www.texture;
            try
            {
                File.WriteAllBytes(path, www.texture.EncodeToPNG());
            }
            catch (Exception exc)
            {
                Debuger.Log("头像数据写入错误:" + exc.Message);
            }
            Heads[url] = www.texture;
        }
    }

    public float ScaleV
    {
        get
        {
            return 1;
        }
    }

    void OnApplicationPause(bool paused)
    {
        // On resume, when online and past the login stage (ingame above 1), local data is
        // uploaded.
        if (!paused && Util.NetAvailable && PrefabManager.ingame > 1)
        {
            Debuger.Log("OnApplicationPause 同步数据:" + PrefabManager.ingame);
            BaseNetWork.IsWaiting = false;
            if (gameNet != null)
            {
                gameNet.SyncData2Service(null);
            }
        }
    }

    void OnDisable()
    {
        // Mail and friend data are saved locally whenever the controller is disabled.
        MailDataClass.Instance.SaveMailInfoLocal();
        Util.UpdataFriendData(DataManager.instance.FriendsData);
    }

    public string DeviceID;

    public string UUID
    {
        get
        {
            // Reading UUID has side effects. Any non-tourist login wipes local data, and with it
            // the stored deviceid, before the read. An empty stored value yields Util.DeviceID
            // plus the Unix time, which the getter does not save; only the setter stores it.
            string loginType = Channel.CurLogin;
            if (!string.IsNullOrEmpty(loginType) && !Channel.CurLogin.Equals("login_tourist"))
            {
                ClearLocalData();
            }
            DeviceID = PlayerPrefs.GetString("deviceid");
            if (string.IsNullOrEmpty(DeviceID))
            {
                DeviceID = Util.DeviceID + CommonResource.TimeUnix;
            }
            return DeviceID;
        }

        set
        {
            PlayerPrefs.SetString("deviceid", value);
        }
    }

    void Update()
    {
        // Outside the checkversion scene, Escape while the finger UI is hidden and no pause panel
        // is shown pauses a running game first, then asks whether to quit.
        if (!Application.loadedLevelName.Equals("checkversion"))
        {
            if (Input.GetKeyDown(KeyCode.Escape) && FingerController.instance.isHide())
            {
                if (GameUI.instance == null || !GameUI.instance.pauseTime.activeSelf)
                {
                    if (GameDataManager.instance != null)
                    {
                        if (!GameDataManager.instance.isGamePaused() && Time.timeScale > 0)
                        {
                            GameUI.instance.pauseBt.Excute();
                        }
                    }
                    UIController.Instance.ShowAlertUI("UI/Alert_yesnoUI", "提示", "您确定要退出游戏吗？", (bool b) =>
                    {
                        if (b)
                        {
                            Application.Quit();
                        }
                    });
                }
            }
        }
    }
}
