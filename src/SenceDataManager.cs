/*
 * Downloads scene data and prefabs from seven asset bundles when the game starts, and then hands
 * them out to other code by key. Start stores this object as the shared instance and keeps it
 * alive across scene loads, then IniData resets the tables and starts seven loader coroutines
 * together with a watcher coroutine. Each loader that succeeds fills its table or config, adds one
 * to the shared Finish counter and reports progress. The watcher checks once per frame until
 * Finish reaches FinishMax, then raises finishLoadDataEvent. The lookup methods only return real
 * data after that point. OnDisable clears the tables and asks Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SenceDataManager : MonoBehaviour
{

    //场景数据和资源管理器

    //单例
    public static SenceDataManager instance;

    //加载完所有数据事件
    public System.Action finishLoadDataEvent;

    //加载进度回调（当前进度，总进度）
    public CallBackWithParams<int,int> onLoadProgressEvent; 

    //已经加载完的资源数引用
    int Finish = 0;

    //所有玩家的预置物资源引用表
    Dictionary<string, Object> Players_prefabTable;

    //所有状态块的预制资源引用表
    Dictionary<string, Object> Patch_prefabTable;

    //所有障碍物的预制资源引用表
    Dictionary<string, Object> Obstacle_prefabTable;

    //所有道具的预制资源引用表
    Dictionary<string, Object> Powerups_prefabTable;

    //源平台排列的配置文件
    Dictionary<string, List<Element>> Patchconfig;

    //平台内的障碍物和道具数量配置文件
    TextAsset Patch;

    //障碍物的数值配置
    List<Obstruction> obsConfig;

    //道具的数值配置
    List<Powersup> powerupConfig;

    /// <summary>
    /// This must equal the number of loader coroutines started in IniData, which is seven. If a
    /// loader is added or removed without changing this value, the watcher in finish either waits
    /// forever or fires before all the data is in.
    /// </summary>
    int FinishMax = 7; //总共需要加载的资源数

    /// <summary>
    /// The instance is set in Start, not in Awake, so SenceDataManager.instance stays unset until
    /// this component's Start has run.
    /// </summary>
    void Start()
    {
        // DontDestroyOnLoad keeps this object and all its loaded tables alive when the scene
        // changes.
        DontDestroyOnLoad(this);
        instance = this;

        IniData();
    }

    //销毁时
    void OnDisable()
    {
        Object obj;

        //清空玩家元素预置资源
        foreach (var item in Players_prefabTable.Values)
        {
            obj = item;
            obj = null;
        }

        //清空状态块元素预置资源
        foreach (var item in Patch_prefabTable.Values)
        {
            obj = item;
            obj = null;
        }

        //清空障碍物元素预置资源
        foreach (var item in Obstacle_prefabTable.Values)
        {
            obj = item;
            obj = null;
        }

        //清空道具元素预置资源
        foreach (var item in Powerups_prefabTable.Values)
        {
            obj = item;
            obj = null;
        }

        //清空玩家元素预置资源
        Players_prefabTable.Clear();
        //清空状态块元素预置资源
        Patch_prefabTable.Clear();
        //清空障碍物元素预置资源
        Obstacle_prefabTable.Clear();
        //清空道具元素预置资源
        Powerups_prefabTable.Clear();
        //清空元素配置数据
        Patchconfig.Clear();

        Patch = null;
        obsConfig = null;
        powerupConfig = null;

        // This runs after every table has been cleared and the config fields set to null, so
        // assets that were held only by this manager can be released.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 初始化游戏开局数据
    /// </summary>
    void IniData()
    {

        // Finish goes back to zero so progress counting starts fresh for the seven loaders.
        Finish = 0;

        // IniSenceConfig and IniMusicSenceConfig both add to this one dictionary, so the same
        // asset name in both bundles makes Dictionary.Add throw.
        Patchconfig = new Dictionary<string, List<Element>>();
        Obstacle_prefabTable = new Dictionary<string, Object>();
        Powerups_prefabTable = new Dictionary<string, Object>();

        // InipatchObj and IniMusicpatchObj both add to this table, so patch prefab names must be
        // unique across the two bundles.
        Patch_prefabTable = new Dictionary<string, Object>();
        Players_prefabTable = new Dictionary<string, Object>();

        // obsConfig starts as an empty list so that getObsElement can search it before the
        // obstacle bundle arrives; the loader later replaces the whole list.
        obsConfig = new List<Obstruction>();

        // A listener subscribed before this point gets (0, 7) before any download starts.
        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        // All loaders start in the same frame and run at the same time, so the order they finish
        // in depends on download times, not on the order of these calls.
        StartCoroutine(IniSenceConfig());

        StartCoroutine(IniobstacleObj());

        StartCoroutine(InipatchObj());

        StartCoroutine(IniPowerups());

        StartCoroutine(IniplyaersObj());

        StartCoroutine(IniMusicSenceConfig());

        StartCoroutine(IniMusicpatchObj());

        // The watcher only reads the counter, so it does not matter that it starts last.
        StartCoroutine(finish());
    }

    /// <summary>
    /// 初始化获取障碍物数据
    /// </summary>
    /// <returns></returns>
    IEnumerator IniobstacleObj()
    {
        obstacle_www = new WWW(Util.getAssetbundleUrl("Obstacle.assetbundle"));

        // Yielding on the WWW suspends the coroutine until the download completes or fails.
        yield return obstacle_www;

        // On an error the loader logs it and returns without incrementing Finish.
        if (obstacle_www.error != null)
        {
            Debug.LogError(obstacle_www.error);
            yield break;
        }

        AssetBundle bundle = obstacle_www.assetBundle;
        Util.RefreshShader(bundle);
        // LoadAll with typeof(Object) returns every asset in the bundle, so both the prefabs and
        // the ObsValueElementData asset are seen in one pass.
        Object[] objs = bundle.LoadAll(typeof(Object));

        foreach (var item in objs)
        {
            // Only GameObjects whose names start with "Obstacle" are stored, keyed by asset name;
            // a repeated name would throw from Add.
            if (item is GameObject && item.name.StartsWith("Obstacle"))
            {
                //把障碍物预制体加入预制资源表中
                Obstacle_prefabTable.Add(item.name, item);

            }
            else if (item is ObsValueElementData)
            {
                // Each ObsValueElementData found replaces obsConfig, so if there are several, the
                // last one enumerated wins.
                ObsValueElementData ced = item as ObsValueElementData;

                //保存障碍物数值配置数据
                obsConfig = ced.data;

            }

        }

        // Coroutines run on the main thread, so this increment shared by all loaders cannot race.
        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        // Unload(false) frees the bundle but keeps the objects already loaded from it, so the
        // references stored in the tables remain usable.
        bundle.Unload(false);

    }
    /// <summary>
    /// 道具
    /// </summary>
    /// <returns></returns>
    IEnumerator IniPowerups()
    {
        Powerup_www = new WWW(Util.getAssetbundleUrl("Powerups.assetbundle"));

        yield return Powerup_www;

        if (Powerup_www.error != null)
        {
            Debug.LogError(Powerup_www.error);
            yield break;
        }

        AssetBundle bundle = Powerup_www.assetBundle;
        Util.RefreshShader(bundle);

        // LoadAll with typeof(GameObject) returns only GameObjects, so the config asset has to be
        // loaded separately by name below.
        Object[] objs = bundle.LoadAll(typeof(GameObject));

        //道具预置物
        foreach (var item in objs)
        {
            if (item.name.StartsWith("Powerup"))
                Powerups_prefabTable.Add(item.name, item);
        }

        //道具配置数据
        Object element = bundle.Load("Powerup_Element", typeof(Object));

        // The type check means a missing or wrongly typed Powerup_Element asset leaves
        // powerupConfig as it was.
        if (element is PowerupValueElementData)
        {
            powerupConfig = (element as PowerupValueElementData).data;

        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        element = null;
        bundle.Unload(false);

    }

    /// <summary>
    /// 初始化场景配置数据
    /// </summary>
    /// <returns></returns>
    IEnumerator IniSenceConfig()
    {
        // The bundle name is built from Player.currentCheckPoint at the moment the coroutine runs;
        // a checkpoint value X gives the name "X_sencecofig.assetbundle".
        Config_www = new WWW(Util.getAssetbundleUrl(Player.currentCheckPoint + "_sencecofig.assetbundle"));

        yield return Config_www;

        if (Config_www.error != null)
        {
            Debug.LogError(Config_www.error);
            yield break;
        }

        AssetBundle bundle = Config_www.assetBundle;
        Object[] objs = bundle.LoadAll(typeof(Object));

        foreach (var item in objs)
        {
            // Only the TextAsset named exactly "Patches" becomes PatchSortConfig;
            // ConfigElementData assets are keyed by their asset name.
            if (item.name.Equals("Patches") && item is TextAsset)
            {
                Patch = (item) as TextAsset;
            }
            else if (item is ConfigElementData)
            {
                ConfigElementData ced = item as ConfigElementData;

                //加入状态块元素配置数据
                Patchconfig.Add(item.name, ced.data);
            }
        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        bundle.Unload(false);
    }

    /// <summary>
    /// This loads a fixed bundle whose name does not depend on the checkpoint, keeps only
    /// ConfigElementData assets, and merges them into the same Patchconfig as the checkpoint
    /// config.
    /// </summary>
    IEnumerator IniMusicSenceConfig()
    {
        WWW www = new WWW(Util.getAssetbundleUrl("Music_sencecofig.assetbundle"));

        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        Object[] objs = bundle.LoadAll(typeof(Object));

        foreach (var item in objs)
        {

            if (item is ConfigElementData)
            {
                ConfigElementData ced = item as ConfigElementData;

                //加入状态块元素配置数据
                Patchconfig.Add(item.name, ced.data);
            }
        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        bundle.Unload(false);
    }

    /// <summary>
    /// 初始化状态块预制体
    /// </summary>
    /// <returns></returns>
    IEnumerator InipatchObj()
    {
        patches_www = new WWW(Util.getAssetbundleUrl(Player.currentCheckPoint + "_patches.assetbundle"));

        yield return patches_www;

        if (patches_www.error != null)
        {
            Debug.LogError(patches_www.error);
            yield break;
        }

        AssetBundle bundle = patches_www.assetBundle;
        Util.RefreshShader(bundle);

        Object[] objs = bundle.LoadAll(typeof(GameObject));

        // The cast in the foreach works because LoadAll was asked for GameObjects only.
        foreach (GameObject item in objs)
        {
            if (item.name.StartsWith("Patch"))
            {
                //加入状态块元素预置资源
                Patch_prefabTable.Add(item.name, item);
            }
        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        bundle.Unload(false);
    }

    /// <summary>
    /// This loads a fixed bundle whose patch prefabs are merged into the same Patch_prefabTable as
    /// the checkpoint patches.
    /// </summary>
    IEnumerator IniMusicpatchObj()
    {
        WWW www = new WWW(Util.getAssetbundleUrl("Music_patches.assetbundle"));

        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        Util.RefreshShader(bundle);

        Object[] objs = bundle.LoadAll(typeof(GameObject));

        foreach (GameObject item in objs)
        {
            if (item.name.StartsWith("Patch"))
            {
                //加入状态块元素预置资源
                Patch_prefabTable.Add(item.name, item);
            }
        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        bundle.Unload(false);
    }

    /// <summary>
    /// 初始化玩家预制体
    /// </summary>
    /// <returns></returns>
    IEnumerator IniplyaersObj()
    {
        players_www = new WWW(Util.getAssetbundleUrl("Players.assetbundle"));

        yield return players_www;

        if (players_www.error != null)
        {
            Debug.LogError(players_www.error);
            yield break;
        }

        AssetBundle bundle = players_www.assetBundle;
        Util.RefreshShader(bundle);

        Object[] objs = bundle.LoadAll(typeof(GameObject));

        foreach (GameObject item in objs)
        {
            if (item.name.StartsWith("Player"))
            {
                //加入玩家元素预置资源
                Players_prefabTable.Add(item.name, item);
            }
        }

        Finish++;

        if (onLoadProgressEvent != null)
        {
            onLoadProgressEvent(Finish, FinishMax);
        }

        objs = null;
        bundle.Unload(false);
    }

    /// <summary>
    /// "yield return 0" waits one frame, so the counter is checked once per frame.
    /// </summary>
    IEnumerator finish()
    {
        while (Finish < FinishMax)
        {
            yield return 0;
        }
        // The counter is reset before the event is raised.
        Finish = 0;

        StopCoroutine(IniSenceConfig());

        StopCoroutine(IniobstacleObj());

        StopCoroutine(InipatchObj());

        StopCoroutine(IniPowerups());

        StopCoroutine(IniplyaersObj());

        StopCoroutine(finish());

        // The event fires once, after all seven loaders have counted; handlers added after this do
        // not receive it.
        if (finishLoadDataEvent != null)
        {
            finishLoadDataEvent();
        }

        yield return 0;
    }

    /// <summary>
    /// 依据ID获取一个障碍物预制体
    /// </summary>
    /// <param name="key">标识</param>
    /// <returns></returns>
    public Object getObstaclebyKey(string key)
    {
        // TryGetValue leaves obj null when the key is missing, so an unknown key returns null
        // instead of throwing.
        Object obj = null;
        Obstacle_prefabTable.TryGetValue(key, out obj);
        return obj;
    }

    public bool isExistObstacle(string key)
    {
        if (Obstacle_prefabTable.ContainsKey(key))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 依据ID获取一个道具预制体
    /// </summary>
    /// <param name="key">标识</param>
    /// <returns></returns>
    public Object getPowerupsbyKey(string key)
    {
        Object obj = null;
        Powerups_prefabTable.TryGetValue(key, out obj);
        return obj;
    }

    public bool isExistPowerups(string key)
    {
        if (Powerups_prefabTable.ContainsKey(key))
            return true;
        else
            return false;
    }

    /// <summary>
    ///  依据ID数据获取一个状态块元素配置
    /// </summary>
    /// <param name="key">标识</param>
    /// <returns></returns>
    public List<Element> getElementconfig(string key)
    {

        // A missing key returns an empty list, not null.
        if (Patchconfig.ContainsKey(key))
        {
            // A new list is returned, so adding or removing entries in it does not change the
            // stored config.
            return new List<Element>(Patchconfig[key]);
        }
        else
        {
            return new List<Element>();
        }

    }

    /// <summary>
    /// 状态块组的配置文件
    /// </summary>
    public TextAsset PatchSortConfig
    {
        // This is null until IniSenceConfig finds the "Patches" asset.
        get { return Patch; }
    }

    /// <summary>
    /// 获取一个状态块预制体
    /// </summary>
    /// <param name="key">标识状态块</param>
    /// <returns></returns>
    public Object getPatchbyKey(string key)
    {
        // Indexing directly throws KeyNotFoundException for an unknown key, unlike
        // getObstaclebyKey.
        return Patch_prefabTable[key];
    }
    /// <summary>
    /// 获取状态块所有预制体
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, Object> getAllPatch
    {
        get
        {
            // This returns the live table, not a copy, so changes a caller makes are seen by every
            // later lookup.
            return Patch_prefabTable;
        }
    }

    /// <summary>
    /// 获取所有道具预制体
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, Object> getAllPowerup
    {
        get
        {
            return Powerups_prefabTable;
        }
    }


    /// <summary>
    /// 获取所有障碍物预制体
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, Object> getAllObstacle
    {
        get
        {
            return Obstacle_prefabTable;
        }
    }
    /// <summary>
    /// 获取一个玩家预制体
    /// </summary>
    /// <param name="key">标识玩家</param>
    /// <returns></returns>
    public Object getPlayerbyKey(string key)
    {
        // An unknown key throws KeyNotFoundException.
        return Players_prefabTable[key];
    }

    /// <summary>
    /// 依据道具名获取一个道具数据
    /// </summary>
    /// <param name="objName"></param>
    /// <returns></returns>
    public Powersup getPowersupElement(string objName)
    {
        // If no entry has this objname, a newly constructed Powersup is returned; if several
        // match, Find returns the first.
        Powersup t = new Powersup();
        if (powerupConfig.Exists(p => p.objname == objName))
        {
            t = powerupConfig.Find(p => p.objname == objName);
        }
        return t;
    }

    public Obstruction getObsElement(string objName)
    {
        // This works the same way as getPowersupElement: it falls back to a new Obstruction and
        // returns the first match by objname.
        Obstruction t = new Obstruction();
        if (obsConfig.Exists(p => p.objname == objName))
        {
            t = obsConfig.Find(p => p.objname == objName);
        }
        return t;
    }
    /// <summary>
    /// The download requests for five of the loaders are held in these fields; the two music
    /// loaders use local variables instead.
    /// </summary>
    WWW obstacle_www;
    WWW Powerup_www;
    WWW Config_www;
    WWW patches_www;
    WWW players_www;
}
