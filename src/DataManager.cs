/*
 * Acts as a long-lived Unity component that loads game configuration, audio, effects and
 * decoration assets, and wraps the player's inventory, settings and server sync. Start stores the
 * static instance and launches four bundle-loading coroutines plus a waiter: each loader reports
 * progress through OnLoading and increments finishIndex, and loadDataDone raises Finish once
 * finishIndex reaches finishMax. JSON text assets are parsed with LitJson into arrays that the
 * lookup methods scan in order, while the inventory helpers read the static Player arrays, rebuild
 * them and assign them back. Settings are cached from PlayerPrefs on first read, and the network
 * Sync methods hand results to matching On callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Junfine.Debuger;
using LitJson;
using UnityEngine;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// The volume, tips and sign-time properties below pass these same literals to PlayerPrefs
	/// directly, so renaming a key here means renaming the inline literal as well.
	/// </summary>
	private const string PLAYERPREFS_BGMVOLUME = "playerprefs_bgmvolume";

	private const string PLAYERPREFS_SOUNDVOLUME = "playerprefs_soundvolume";

	private const string PLAYERPREFS_SHOWTIPS = "playerprefs_showtips";

	private const string PLAYERPREFS_LANGUAGE = "playerprefs_language";

	private const string PLAYERPREFS_LASTSIGNTIME = "playerprefs_lastsigntime";

	/// <summary>
	/// Clip and track names for common sounds and music. They stay null until LoadAudio finds an
	/// AudioValueElementData in the audio bundle and IniCommonAudio fills them.
	/// </summary>
	private static string _BUTTON_SOUND;

	private static string _MAINUI_SOUND;

	private static string _RESULT_SOUND;

	private static string _NUMCHANGE_SOUND;

	private static string _SWIP_SOUND;

	private static string _PLAYERFOOT_SOUND;

	private static string _KARTFOOT_SOUND;

	private static string _DAHUANGMAFOOT_SOUND;

	private static string _DAPAOFOOT_SOUND;

	private static string _DAYANGFOOT_SOUND;

	private static string _FEICHUANFOOT_SOUND;

	private static string _DAFEICHUAN_SOUND;

	private static string _DAHUANGMA_SOUND;

	private static string _KART_SOUND;

	private static string _DAPAO_SOUND;

	private static string _DAYANG_SOUND;

	private static string _FALLDOWN_SOUND;

	private static string _OBSHIT_SOUND;

	private static string _ONLAND_SOUND;

	private static string _NC_BGM;

	private static string _DC_BGM;

	private static string _GL_BGM;

	private static string _MUSIC_BGM;

	private static string _SECOND;

	/// <summary>
	/// Matches the four loaders that Start launches. A loader whose download fails returns before
	/// incrementing finishIndex, so in that case loadDataDone keeps waiting and Finish is not
	/// raised.
	/// </summary>
	private int finishMax = 4;

	/// <summary>
	/// A negative value means the setting has not yet been read from PlayerPrefs. The getters
	/// replace it on first access.
	/// </summary>
	private float bgmVolume = -1f;

	private float soundVolume = -1f;

	private int showTips = -1;

	public DataManager()
	{
	}

	/// <summary>
	/// Every name property below is publicly readable, but only IniCommonAudio assigns it through
	/// the private setter.
	/// </summary>
	public static string BUTTON_SOUND
	{
		get
		{
			return DataManager._BUTTON_SOUND;
		}
		private set
		{
			DataManager._BUTTON_SOUND = value;
		}
	}

	public static string MAINUI_SOUND
	{
		get
		{
			return DataManager._MAINUI_SOUND;
		}
		private set
		{
			DataManager._MAINUI_SOUND = value;
		}
	}

	public static string RESULT_SOUND
	{
		get
		{
			return DataManager._RESULT_SOUND;
		}
		private set
		{
			DataManager._RESULT_SOUND = value;
		}
	}

	public static string NUMCHANGE_SOUND
	{
		get
		{
			return DataManager._NUMCHANGE_SOUND;
		}
		private set
		{
			DataManager._NUMCHANGE_SOUND = value;
		}
	}

	public static string SWIP_SOUND
	{
		get
		{
			return DataManager._SWIP_SOUND;
		}
		private set
		{
			DataManager._SWIP_SOUND = value;
		}
	}

	public static string PLAYERFOOT_SOUND
	{
		get
		{
			return DataManager._PLAYERFOOT_SOUND;
		}
		private set
		{
			DataManager._PLAYERFOOT_SOUND = value;
		}
	}

	public static string KARTFOOT_SOUND
	{
		get
		{
			return DataManager._KARTFOOT_SOUND;
		}
		private set
		{
			DataManager._KARTFOOT_SOUND = value;
		}
	}

	public static string DAHUANGMAFOOT_SOUND
	{
		get
		{
			return DataManager._DAHUANGMAFOOT_SOUND;
		}
		private set
		{
			DataManager._DAHUANGMAFOOT_SOUND = value;
		}
	}

	public static string DAPAOFOOT_SOUND
	{
		get
		{
			return DataManager._DAPAOFOOT_SOUND;
		}
		private set
		{
			DataManager._DAPAOFOOT_SOUND = value;
		}
	}

	public static string DAYANGFOOT_SOUND
	{
		get
		{
			return DataManager._DAYANGFOOT_SOUND;
		}
		private set
		{
			DataManager._DAYANGFOOT_SOUND = value;
		}
	}

	public static string FEICHUANFOOT_SOUND
	{
		get
		{
			return DataManager._FEICHUANFOOT_SOUND;
		}
		private set
		{
			DataManager._FEICHUANFOOT_SOUND = value;
		}
	}

	public static string DAFEICHUAN_SOUND
	{
		get
		{
			return DataManager._DAFEICHUAN_SOUND;
		}
		private set
		{
			DataManager._DAFEICHUAN_SOUND = value;
		}
	}

	public static string DAHUANGMA_SOUND
	{
		get
		{
			return DataManager._DAHUANGMA_SOUND;
		}
		private set
		{
			DataManager._DAHUANGMA_SOUND = value;
		}
	}

	public static string KART_SOUND
	{
		get
		{
			return DataManager._KART_SOUND;
		}
		private set
		{
			DataManager._KART_SOUND = value;
		}
	}

	public static string DAPAO_SOUND
	{
		get
		{
			return DataManager._DAPAO_SOUND;
		}
		private set
		{
			DataManager._DAPAO_SOUND = value;
		}
	}

	public static string DAYANG_SOUND
	{
		get
		{
			return DataManager._DAYANG_SOUND;
		}
		private set
		{
			DataManager._DAYANG_SOUND = value;
		}
	}

	public static string FALLDOWN_SOUND
	{
		get
		{
			return DataManager._FALLDOWN_SOUND;
		}
		private set
		{
			DataManager._FALLDOWN_SOUND = value;
		}
	}

	public static string OBSHIT_SOUND
	{
		get
		{
			return DataManager._OBSHIT_SOUND;
		}
		private set
		{
			DataManager._OBSHIT_SOUND = value;
		}
	}

	public static string ONLAND_SOUND
	{
		get
		{
			return DataManager._ONLAND_SOUND;
		}
		private set
		{
			DataManager._ONLAND_SOUND = value;
		}
	}

	public static string NC_BGM
	{
		get
		{
			return DataManager._NC_BGM;
		}
		private set
		{
			DataManager._NC_BGM = value;
		}
	}

	public static string DC_BGM
	{
		get
		{
			return DataManager._DC_BGM;
		}
		private set
		{
			DataManager._DC_BGM = value;
		}
	}

	public static string GL_BGM
	{
		get
		{
			return DataManager._GL_BGM;
		}
		private set
		{
			DataManager._GL_BGM = value;
		}
	}

	public static string MUSIC_BGM
	{
		get
		{
			return DataManager._MUSIC_BGM;
		}
		private set
		{
			DataManager._MUSIC_BGM = value;
		}
	}

	public static string SECOND
	{
		get
		{
			return DataManager._SECOND;
		}
		private set
		{
			DataManager._SECOND = value;
		}
	}

	/// <summary>
	/// The getter loads the stored value once, defaulting to 0.5 when the key is absent. The setter
	/// clamps to 0..1, so assigning 1.4 stores 1. It writes to PlayerPrefs only when the clamped
	/// value differs from the cache, and it also pushes the value to the live music source so the
	/// change is heard at once.
	/// </summary>
	public float BgmVolume
	{
		get
		{
			if (this.bgmVolume < 0f)
			{
				this.bgmVolume = PlayerPrefs.GetFloat("playerprefs_bgmvolume", 0.5f);
			}
			return this.bgmVolume;
		}
		set
		{
			float volume = Mathf.Clamp(value, 0f, 1f);
			// This compares against the raw field, which may still be -1 if the getter has never
			// run, so any in-range value is then written.
			if (volume != this.bgmVolume)
			{
				this.bgmVolume = volume;
				PlayerPrefs.SetFloat("playerprefs_bgmvolume", this.bgmVolume);
				if (this.BgmAudio != null)
				{
					this.BgmAudio.volume = volume;
				}
			}
		}
	}

	/// <summary>
	/// Works like BgmVolume, but no playing source is touched here. Effect and footstep sources
	/// pick up the new value the next time Play or PlayFootAudio starts a clip.
	/// </summary>
	public float SoundVolume
	{
		get
		{
			if (this.soundVolume < 0f)
			{
				this.soundVolume = PlayerPrefs.GetFloat("playerprefs_soundvolume", 0.5f);
			}
			return this.soundVolume;
		}
		set
		{
			float volume = Mathf.Clamp(value, 0f, 1f);
			if (volume != this.soundVolume)
			{
				this.soundVolume = volume;
				PlayerPrefs.SetFloat("playerprefs_soundvolume", this.soundVolume);
			}
		}
	}

	/// <summary>
	/// Stored as an int flag. -1 means not yet loaded, and the default of 1 when the key is missing
	/// reads as true.
	/// </summary>
	public bool ShowTips
	{
		get
		{
			if (this.showTips < 0)
			{
				this.showTips = PlayerPrefs.GetInt("playerprefs_showtips", 1);
			}
			// Any stored value above zero reads as true, not only 1.
			return (this.showTips <= 0) ? false : true;
		}
		set
		{
			// Read through the getter, so a value not yet loaded is compared as stored.
			if (this.ShowTips != value)
			{
				this.showTips = ((!value) ? 0 : 1);
				PlayerPrefs.SetInt("playerprefs_showtips", this.showTips);
			}
		}
	}

	/// <summary>
	/// Not cached: every get and set goes straight to PlayerPrefs.
	/// </summary>
	public string lastSignTime
	{
		get
		{
			return PlayerPrefs.GetString("playerprefs_lastsigntime");
		}
		set
		{
			PlayerPrefs.SetString("playerprefs_lastsigntime", value);
		}
	}

	/// <summary>
	/// Stored as the enum's int value and read on every access. When the key is absent, the stored
	/// default of 6 is cast to SystemLanguage.
	/// </summary>
	public SystemLanguage curLanguage
	{
		get
		{
			int @int = PlayerPrefs.GetInt("playerprefs_language", 6);
			return (SystemLanguage)@int;
		}
		set
		{
			PlayerPrefs.SetInt("playerprefs_language", (int)value);
		}
	}

	/// <summary>
	/// Only the Chinese setting consults uiFontTable. Every other language leaves text empty, so
	/// the caller's deStr is returned. A Chinese lookup for a key missing from the table also falls
	/// back to deStr.
	/// </summary>
	public string getLocalizeText(string key, string deStr = "")
	{
		string text = string.Empty;
		switch (this.curLanguage)
		{
		case SystemLanguage.Chinese:
			text = this.getUIfontKey(key);
			break;
		case SystemLanguage.English:
			break;
		case SystemLanguage.Japanese:
			break;
		}
		return (!string.IsNullOrEmpty(text)) ? text : deStr;
	}

	/// <summary>
	/// The instance and the dictionaries must exist before the coroutines start, because the
	/// loaders write into sounds, fx and zsList. DontDestroyOnLoad keeps the loaded data and audio
	/// sources alive across scene changes.
	/// </summary>
	private void Start()
	{
		DataManager.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		base.gameObject.AddComponent<AudioListener>();
		this.BgmAudio = base.gameObject.AddComponent<AudioSource>();
		this.footAudio = base.gameObject.AddComponent<AudioSource>();
		this.audioSource = new List<AudioSource>();
		this.sounds = new Dictionary<string, AudioClip>();
		this.fx = new Dictionary<string, GameObject>();
		this.zsList = new Dictionary<string, UnityEngine.Object>();
		base.StartCoroutine(this.LoadAudio(Util.getAssetbundleUrl("system_audio.assetbundle")));
		base.StartCoroutine(this.LoadMainGameObject(Util.getAssetbundleUrl("system_configfile.assetbundle")));
		base.StartCoroutine(this.LoadFXGameObject(Util.getAssetbundleUrl("FX.assetbundle")));
		// These two are started by name. That is what lets loadDataDone stop itself with the
		// string form of StopCoroutine, which only affects coroutines started by name.
		base.StartCoroutine("Iniplyaer_zs");
		base.StartCoroutine("loadDataDone");
	}

	/// <summary>
	/// Downloads the decoration bundle, refreshes its shaders and caches every asset by name; when
	/// names repeat, the first asset is kept. Unload(false) frees the bundle but keeps the assets
	/// already loaded, so the cached objects remain usable.
	/// </summary>
	private IEnumerator Iniplyaer_zs()
	{
		WWW www = new WWW(Util.getAssetbundleUrl("ZS.assetbundle"));
		yield return www;
		if (www.error != null)
		{
			UnityEngine.Debug.LogError(www.error);
		}
		else
		{
			AssetBundle bundle = www.assetBundle;
			Util.RefreshShader(bundle);
			UnityEngine.Object[] objs = bundle.LoadAll();
			for (int i = 0; i < objs.Length; i++)
			{
				if (!this.zsList.ContainsKey(objs[i].name))
				{
					this.zsList.Add(objs[i].name, objs[i]);
				}
			}
			// Progress is reported before the increment, so the first loader to finish reports (0,
			// 4) and the last reports (3, 4).
			if (this.OnLoading != null)
			{
				this.OnLoading(this.finishIndex, this.finishMax);
			}
			this.finishIndex++;
			bundle.Unload(false);
		}
		yield break;
	}

	/// <summary>
	/// Builds the key from the id, so id 3 looks up "zs_3". It returns null when the bundle has not
	/// loaded or the name is absent.
	/// </summary>
	public UnityEngine.Object getPlyaer_zs(int id)
	{
		UnityEngine.Object result = null;
		this.zsList.TryGetValue(string.Format("zs_{0}", id), out result);
		return result;
	}

	/// <summary>
	/// Needs the asset for Player.decoration already in zsList, which means Iniplyaer_zs must have
	/// finished. The copy is reset to the parent's origin, rotation and unit scale, and named after
	/// the decoration id.
	/// </summary>
	public void inPlyaer_zs(Transform parent)
	{
		this.Player_zs = (UnityEngine.Object.Instantiate(this.getPlyaer_zs(Player.decoration)) as GameObject);
		this.Player_zs.transform.parent = parent;
		this.Player_zs.transform.localPosition = Vector3.zero;
		this.Player_zs.transform.localEulerAngles = Vector3.zero;
		this.Player_zs.transform.localScale = Vector3.one;
		this.Player_zs.name = Player.decoration.ToString();
	}

	/// <summary>
	/// Polls once per frame until all four loaders have counted in, then raises Finish a single
	/// time.
	/// </summary>
	private IEnumerator loadDataDone()
	{
		while (this.finishIndex < this.finishMax)
		{
			yield return 0;
		}
		if (this.Finish != null)
		{
			this.Finish();
		}
		base.StopCoroutine("loadDataDone");
		yield return 0;
		yield break;
	}

	/// <summary>
	/// Returns the cached array itself, so callers that change its elements change the
	/// configuration every other method sees.
	/// </summary>
	public Achievement[] getAllAchievement
	{
		get
		{
			return this.achievementData;
		}
	}

	/// <summary>
	/// Every asset in this bundle is cast to TextAsset and routed to a parser by its name. Names
	/// without a case, and sts_config_rank, are skipped. Each parser replaces its whole array, so a
	/// repeated name leaves the last parsed copy.
	/// </summary>
	private IEnumerator LoadMainGameObject(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error != null)
		{
			Debuger.LogError("Load Bundle Faile " + path + " Error Is " + www.error);
		}
		else
		{
			AssetBundle bundle = www.assetBundle;
			object[] objs = bundle.LoadAll();
			for (int i = 0; i < objs.Length; i++)
			{
				TextAsset asset = (TextAsset)objs[i];
				switch (asset.name)
				{
				case "sts_config_achievement":
                    this.IniAchievement(asset);
					continue;
				case "sts_config_bulletin":
                    this.IniNotice(asset);
					continue;
				case "sts_config_fragment":
					this.IniFragment(asset);
					continue;
				case "sts_config_item":
                    this.IniProp(asset);
					continue;
				case "sts_config_level":
                    this.IniLevel(asset);
					continue;
				case "sts_config_rank":
					continue;
				case "sts_config_reward":
					this.IniReward(asset);
					continue;
				case "sts_config_task":
					this.IniTask(asset);
					continue;
				case "sts_config_signin":
					this.IniSignin(asset);
					continue;
				case "sts_config_uifont":
                    this.IniFontResource(asset);
					continue;
				case "sts_config_errorcode":
                    this.IniErrorCodeResource(asset);
					continue;
				case "sts_config_map":
                    this.IniMapResource(asset);
					continue;
				case "sts_config_notification":
                    this.IniNotificationResource(asset);
					continue;
				case "sts_config_shop":
					this.IniPropStore(asset);
					continue;
				}
			}
			if (this.OnLoading != null)
			{
				this.OnLoading(this.finishIndex, this.finishMax);
			}
			this.finishIndex++;
			bundle.Unload(false);
		}
		yield break;
	}

	/// <summary>
	/// Clips go into sounds keyed by clip name, where a repeated name makes Dictionary.Add throw.
	/// An AudioValueElementData entry supplies the key-to-name table that sets the static sound
	/// names.
	/// </summary>
	private IEnumerator LoadAudio(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error != null)
		{
		}
		else
		{
			AssetBundle bundle = www.assetBundle;
			UnityEngine.Object[] objs = bundle.LoadAll();
			foreach (UnityEngine.Object item in objs)
			{
				if (item is AudioClip)
				{
					AudioClip audio = item as AudioClip;
					this.Add(audio.name, audio);
				}
				else if (item is AudioValueElementData)
				{
					AudioValueElementData Data = item as AudioValueElementData;
					this.IniCommonAudio(Data.data);
				}
			}
			if (this.OnLoading != null)
			{
				this.OnLoading(this.finishIndex, this.finishMax);
			}
			this.finishIndex++;
			objs = null;
			bundle.Unload(false);
		}
		yield break;
	}

	/// <summary>
	/// Loads only GameObjects from the effects bundle and keys them by name. As with sounds, two
	/// prefabs with the same name make Add throw.
	/// </summary>
	private IEnumerator LoadFXGameObject(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error != null)
		{
		}
		else
		{
			AssetBundle bundle = www.assetBundle;
			Util.RefreshShader(bundle);
			UnityEngine.Object[] objs = bundle.LoadAll(typeof(GameObject));
			foreach (GameObject item in objs)
			{
				this.fx.Add(item.name, item);
			}
			if (this.OnLoading != null)
			{
				this.OnLoading(this.finishIndex, this.finishMax);
			}
			this.finishIndex++;
			objs = null;
			bundle.Unload(false);
		}
		yield break;
	}

	/// <summary>
	/// Each Ini parser follows this shape: it returns when the asset is missing, deserializes the
	/// JSON array into its field and, for most, logs the element count.
	/// </summary>
	private void IniFontResource(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.uiFontTable = JsonMapper.ToObject<font[]>(text.text);
		Debuger.Log("uiFontTable=" + this.uiFontTable.Length);
	}

	private void IniErrorCodeResource(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.errorsTable = JsonMapper.ToObject<ErrorCode[]>(text.text);
		Debuger.Log("errorsTable=" + this.errorsTable.Length);
	}

	private void IniMapResource(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.checkPointData = JsonMapper.ToObject<CheckPoint[]>(text.text);
		Debuger.Log("checkPointData=" + this.checkPointData.Length);
    }

    
    /// <summary>
    /// Logs the raw JSON, then keeps the notifications with id 1 and id 2 in the static fields.
    /// List.Find leaves a field null when its id is absent.
    /// </summary>
    private void IniNotificationResource(TextAsset text)
	{
		if (!text)
		{
			return;
		} 
		Debuger.Log(text.text);
		AndroidNotification[] items = JsonMapper.ToObject<AndroidNotification[]>(text.text);
		List<AndroidNotification> list = new List<AndroidNotification>(items);
		DataManager.energyNotification = list.Find((AndroidNotification a) => a.id.Equals(1));
		DataManager.quitNotification = list.Find((AndroidNotification a) => a.id.Equals(2));
    }

	private void IniPropStore(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.storeProps = JsonMapper.ToObject<StoreProp[]>(text.text);
		Debuger.Log("storeProps=" + this.storeProps.Length);
	}

	private void IniNotice(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.noticeData = JsonMapper.ToObject<Notice[]>(text.text);
		Debuger.Log("noticeData=" + this.noticeData.Length);
	}

	private void IniProp(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.propData = JsonMapper.ToObject<Prop[]>(text.text);
	}

	private void IniReward(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.rewardData = JsonMapper.ToObject<Reward[]>(text.text);
		Debuger.Log("rewardData=" + this.rewardData.Length);
	}

	private void IniFragment(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.fragmentData = JsonMapper.ToObject<Fragment[]>(text.text);
		Debuger.Log("fragmentData=" + this.fragmentData.Length);
	}

	private void IniAchievement(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.achievementData = JsonMapper.ToObject<Achievement[]>(text.text);
	}

	private void IniLevel(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.levelData = JsonMapper.ToObject<Level[]>(text.text);
		Debuger.Log("levelData=" + this.levelData.Length);
	}

	private void IniTask(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.taskData = JsonMapper.ToObject<Task[]>(text.text);
		Debuger.Log("taskData=" + this.taskData.Length);
	}

	private void IniSignin(TextAsset text)
	{
		if (!text)
		{
			return;
		}
		this.signinData = JsonMapper.ToObject<SigninData[]>(text.text);
		Debuger.Log("signinData=" + this.signinData.Length);
	}

	/// <summary>
	/// A missing id returns a new empty Reward rather than null. The level, fragment, achievement
	/// and task lookups below behave the same way.
	/// </summary>
	public Reward getRewartbyID(int id)
	{
		Reward result = new Reward();
		for (int i = 0; i < this.rewardData.Length; i++)
		{
			if (this.rewardData[i].reward_id == id)
			{
				result = this.rewardData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Linear scan returning the first matching value, or an empty string when the key is absent.
	/// </summary>
	public string getUIfontKey(string key)
	{
		string result = string.Empty;
		foreach (font font in this.uiFontTable)
		{
			if (font.key == key)
			{
				result = font.value;
				break;
			}
		}
		return result;
	}

	public Level getLevelbylevel(int level)
	{
		Level result = new Level();
		for (int i = 0; i < this.levelData.Length; i++)
		{
			if (this.levelData[i].level == level)
			{
				result = this.levelData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Starts from a new Level and keeps any entry whose level number is higher. If no entry beats
	/// the new instance's own value, that instance is returned.
	/// </summary>
	public Level getlastLevel()
	{
		Level result = new Level();
		foreach (Level level in this.levelData)
		{
			if (level.level > result.level)
			{
				result = level;
			}
		}
		return result;
	}

	public Fragment[] getFraments
	{
		get
		{
			return this.fragmentData;
		}
	}

	public Fragment getFragmentbyID(int id)
	{
		Fragment result = new Fragment();
		for (int i = 0; i < this.fragmentData.Length; i++)
		{
			if (this.fragmentData[i].id == id)
			{
				result = this.fragmentData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Adds up every entry with this id, so duplicate entries for one fragment are counted
	/// together.
	/// </summary>
	public int getFragmentNum(int id)
	{
		int count = 0;
		player_fragment[] fragment = Player.fragment;
		if (fragment == null)
		{
			return count;
		}
		foreach (player_fragment player_fragment in fragment)
		{
			if (player_fragment.id == id)
			{
				count += player_fragment.num;
			}
		}
		return count;
	}

	/// <summary>
	/// Total number of fragments of all kinds. It returns 0 when the player has no fragment array.
	/// </summary>
	public int getFragmentNum()
	{
		int count = 0;
		player_fragment[] fragment = Player.fragment;
		if (fragment == null)
		{
			return count;
		}
		foreach (player_fragment player_fragment in fragment)
		{
			count += player_fragment.num;
		}
		return count;
	}

	/// <summary>
	/// Subtracts num from every entry with this id. For example, [{7,5},{8,2}] with
	/// UseFragment(7,3) becomes [{7,2},{8,2}], and using all 5 of id 7 would leave only {8,2}.
	/// </summary>
	public void UseFragment(int id, int num)
	{
		player_fragment[] fragment = Player.fragment;
		if (fragment == null)
		{
			return;
		}
		// Entries are changed in place. Any entry at zero or below, not just the used id, is
		// dropped, and no entries left stores an empty array.
		List<player_fragment> list = new List<player_fragment>();
		foreach (player_fragment player_fragment in fragment)
		{
			if (player_fragment.id == id)
			{
				player_fragment.num -= num;
			}
			if (player_fragment.num > 0)
			{
				list.Add(player_fragment);
			}
		}
		if (list.Count > 0)
		{
			fragment = new player_fragment[list.Count];
			for (int k = 0; k < list.Count; k++)
			{
				fragment.SetValue(list[k], k);
			}
			Player.fragment = fragment;
		}
		else
		{
			Player.fragment = new player_fragment[0];
		}
	}

	/// <summary>
	/// An existing entry is incremented in place on the first match and the same array is
	/// reassigned. Otherwise the entries are copied and a new one is appended, so [{7,2}] plus
	/// AddFragment(9,1) gives [{7,2},{9,1}]. A null array starts a one-element array.
	/// </summary>
	public void AddFragment(int id, int num)
	{
		player_fragment[] fragments = Player.fragment;
		if (fragments != null)
		{
			List<player_fragment> list = new List<player_fragment>();
			foreach (player_fragment player_fragment in fragments)
			{
				if (player_fragment.id == id)
				{
					player_fragment.num += num;
					Player.fragment = fragments;
					return;
				}
				list.Add(player_fragment);
			}
			player_fragment added = new player_fragment();
			added.id = id;
			added.num = num;
			list.Add(added);
			fragments = new player_fragment[list.Count];
			for (int j = 0; j < list.Count; j++)
			{
				fragments.SetValue(list[j], j);
			}
			Player.fragment = fragments;
		}
		else
		{
			fragments = new player_fragment[1];
			player_fragment added = new player_fragment();
			added.id = id;
			added.num = num;
			fragments.SetValue(added, 0);
			Player.fragment = fragments;
		}
	}

	/// <summary>
	/// Unlike the lookups above, this returns null for an unknown id. Callers such as AddProp,
	/// IsHoldProp and UpProp dereference the result, so they require the id to exist in propData.
	/// </summary>
	public Prop getPropbyID(int id)
	{
		Prop result = null;
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].item_id == id)
			{
				result = this.propData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first prop whose objname matches, or null.
	/// </summary>
	public Prop getPropbyObjName(string objName)
	{
		Prop result = null;
		List<Prop> list = new List<Prop>(this.propData);
		result = list.Find((Prop p) => p.objname == objName);
		return result;
	}

	/// <summary>
	/// Adds num to every held entry with this id, or appends a new entry. The rebuild loop then
	/// looks up every held id in propData, so each held id must exist there. End times are whole
	/// seconds, counted as DateTime ticks divided by TicksPerSecond.
	/// </summary>
	public void AddProp(int id, int num)
	{
		player_prop[] props = Player.props;
		List<player_prop> list = new List<player_prop>();
		bool notHeld = true;
		if (props != null && props.Length > 0)
		{
			for (int i = 0; i < props.Length; i++)
			{
				player_prop player_prop = props[i];
				if (player_prop.id == id)
				{
					player_prop.num += num;
					notHeld = false;
				}
				list.Add(player_prop);
			}
		}
		if (notHeld)
		{
			player_prop added = new player_prop();
			added.id = id;
			added.num = num;
			list.Add(added);
		}
		int count = list.Count;
		player_prop[] updated = new player_prop[count];
		for (int k = 0; k < list.Count; k++)
		{
			player_prop entry = list[k];
			Prop propbyID = getPropbyID(entry.id);
			// Only the id just added gets a new hold; the other held props keep their end times.
			if (id == entry.id && propbyID.Type.character.equip != 0)
			{
				long end = 0L;
				bool stillHeld = false;
				// An unparsable end time, or one already in the past, falls through to a fresh
				// hold. For example, with hold_time 3600 a hold that is still running is extended
				// by 3600 seconds, while an expired one becomes now plus 3600.
				stillHeld = long.TryParse(entry.endtime, out end);
				if (stillHeld)
				{
					long ticks = DateTime.Now.Ticks;
					ticks /= TimeSpan.TicksPerSecond;
					if (end > ticks)
					{
						end += propbyID.Propertyvalue.hold_time;
					}
					else
					{
						stillHeld = false;
					}
				}
				if (!stillHeld)
				{
					end = DateTime.Now.AddSeconds(propbyID.Propertyvalue.hold_time).Ticks;
					end /= TimeSpan.TicksPerSecond;
				}
				entry.endtime = end.ToString();
				// Timed equipment is stored as a single entry whose duration grows, so the count
				// is forced back to 1.
				entry.num = 1;
			}
			// Runs after the equipment branch. For a prop with both flags, the VIP end of now plus
			// the given number of days overwrites the hold time, and the count again becomes 1.
			int day = propbyID.Propertyvalue.vip.Day;
			if (id == entry.id && day > 0)
			{
				long vipEnd = DateTime.Now.AddDays(day).Ticks;
				vipEnd /= TimeSpan.TicksPerSecond;
				entry.endtime = vipEnd.ToString();
				entry.num = 1;
			}
			updated.SetValue(entry, k);
		}
		Player.props = updated;
	}

	/// <summary>
	/// Entries match on the first three digits of the id text, so 1012 and 1013 both match group
	/// "101"; both ids therefore need at least three digits. For equipment, the timing rule comes
	/// from the prop looked up by the requested id, and the entry's stored end must still be later
	/// than now. Any other prop counts as held on the first group match.
	/// </summary>
	public bool IsHoldProp(int id)
	{
		player_prop[] props = Player.props;
		if (props == null || props.Length == 0)
		{
			return false;
		}
		foreach (player_prop player_prop in props)
		{
			if (!player_prop.id.ToString().Substring(0, 3).Equals(id.ToString().Substring(0, 3)))
			{
				continue;
			}
			Prop propbyID = getPropbyID(id);
			if (propbyID.Type.character.equip != 0)
			{
				long end = 0L;
				bool held = long.TryParse(player_prop.endtime, out end);
				if (held)
				{
					long ticks = DateTime.Now.Ticks;
					ticks /= TimeSpan.TicksPerSecond;
					held = (end > ticks);
				}
				return held;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Subtracts num from every entry with this id and drops any that reach zero. If nothing is
	/// left, Player.props becomes null, not an empty array. Decoration and equipment slots pointing
	/// at this id are cleared even when some count remains.
	/// </summary>
	public void DeletProp(int id, int num = 1)
	{
		player_prop[] props = Player.props;
		if (props == null || props.Length == 0)
		{
			return;
		}
		List<player_prop> list = new List<player_prop>();
		for (int i = 0; i < props.Length; i++)
		{
			player_prop player_prop = props[i];
			if (player_prop.id == id)
			{
				player_prop.num -= num;
				if (player_prop.num <= 0)
				{
					continue;
				}
			}
			list.Add(player_prop);
		}
		int count = list.Count;
		if (count > 0)
		{
			player_prop[] kept = new player_prop[count];
			for (int j = 0; j < count; j++)
			{
				kept.SetValue(list[j], j);
			}
			Player.props = kept;
		}
		else
		{
			Player.props = null;
		}
		if (Player.decoration == id)
		{
			Player.decoration = 0;
		}
		if (Player.equipment == id)
		{
			Player.equipment = 0;
		}
	}

	/// <summary>
	/// Requires Player.props to be non-null. The last digit of the id is its level, so 1012 has
	/// level 2. If that is below the prop's configured level, the entry is replaced by item id + 1
	/// (1013) with the same count. Upgraded equipment gets a fresh hold from now and takes over the
	/// equipment slot; otherwise a decoration slot holding the old id moves to the new id.
	/// </summary>
	public void UpProp(int id)
	{
		player_prop[] props = Player.props;
		for (int i = 0; i < props.Length; i++)
		{
			player_prop player_prop = props[i];
			if (player_prop.id != id)
			{
				continue;
			}
			string idText = id.ToString();
			idText = idText.Substring(idText.Length - 1, 1);
			int level = int.Parse(idText);
			Prop propbyID = this.getPropbyID(id);
			if (level < propbyID.level)
			{
				propbyID = this.getPropbyID(id + 1);
				player_prop upgraded = new player_prop();
				upgraded.id = propbyID.item_id;
				upgraded.num = player_prop.num;
				if (propbyID.Type.character.equip != 0)
				{
					long ticks = DateTime.Now.AddSeconds(propbyID.Propertyvalue.hold_time).Ticks;
					ticks /= TimeSpan.TicksPerSecond;
					upgraded.endtime = ticks.ToString();
					if (Player.equipment == id)
					{
						Player.equipment = upgraded.id;
					}
				}
				else if (Player.decoration == id)
				{
					Player.decoration = upgraded.id;
				}
				props.SetValue(upgraded, i);
				break;
			}
		}
		Player.props = props;
	}

	public Achievement getAchievementbyID(int id)
	{
		Achievement result = new Achievement();
		for (int i = 0; i < this.achievementData.Length; i++)
		{
			if (this.achievementData[i].achievement_id == id)
			{
				result = this.achievementData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Counts completed achievements whose id is above Player.achievementID.
	/// </summary>
	public int getRewardAchievement()
	{
		int count = 0;
		for (int i = 0; i < this.achievementData.Length; i++)
		{
			Achievement achievement = this.achievementData[i];
			if (Player.achievementID < achievement.achievement_id && achievement.IsCompleted)
			{
				count++;
			}
		}
		return count;
	}

	public Task getTaskbyID(int id)
	{
		Task result = new Task();
		for (int i = 0; i < this.taskData.Length; i++)
		{
			if (this.taskData[i].task_id == id)
			{
				result = this.taskData[i];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Picks one notice uniformly at random. It returns a new empty Notice when the notice config
	/// has not loaded.
	/// </summary>
	public Notice getNotice()
	{
		Notice result = new Notice();
		if (this.noticeData != null)
		{
			result = this.noticeData[UnityEngine.Random.Range(0, this.noticeData.Length)];
		}
		return result;
	}

	/// <summary>
	/// Only props with is_del equal to 1 are listed; UpdataPropItem sets that flag for items the
	/// server offers. A prop flagged as both treasure and prop goes only into treasures. A treasure
	/// with a store entry for the current channel but an empty channel_id is skipped, while a
	/// treasure with no store entry is kept.
	/// </summary>
	public Dictionary<shopType, List<Prop>> getShoplist()
	{
		Dictionary<shopType, List<Prop>> dictionary = new Dictionary<shopType, List<Prop>>();
		List<Prop> props = new List<Prop>();
		List<Prop> treasures = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].is_del != 1)
			{
				continue;
			}
			if (this.propData[i].Type.shop.treasure != 0 || this.propData[i].Type.shop.propp != 0)
			{
				if (this.propData[i].Type.shop.treasure != 0)
				{
					StoreProp storeProp = this.getStoreProp(this.propData[i].item_id);
					if (storeProp != null && string.IsNullOrEmpty(storeProp.channel_id))
					{
						continue;
					}
					treasures.Add(this.propData[i]);
				}
				else
				{
					props.Add(this.propData[i]);
				}
			}
		}
		// Exchange sort: each position is compared with every later one and swapped when larger.
		// This yields ascending shop order but does not keep equal items in their original order.
		for (int j = 0; j < props.Count; j++)
		{
			for (int k = j + 1; k < props.Count; k++)
			{
				if (props[j].Type.shop.propp > props[k].Type.shop.propp)
				{
					Prop prop = props[j];
					props[j] = props[k];
					props[k] = prop;
				}
			}
		}
		for (int l = 0; l < treasures.Count; l++)
		{
			for (int m = l + 1; m < treasures.Count; m++)
			{
				if (treasures[l].Type.shop.treasure > treasures[m].Type.shop.treasure)
				{
					Prop prop = treasures[l];
					treasures[l] = treasures[m];
					treasures[m] = prop;
				}
			}
		}
		dictionary.Add(shopType.treasure, treasures);
		dictionary.Add(shopType.propp, props);
		return dictionary;
	}

	private void get_IOSPhaseIDs()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].Buy.rmb > 0)
			{
				list.Add(string.Format("{0}{1}", "com.bradarex.sheep.", this.propData[i].item_id));
			}
		}
		this.ios_Phaseids = list.ToArray();
	}

	/// <summary>
	/// Keeps only ids ending in 1, which is level 1 under UpProp's last-digit scheme, so each
	/// upgrade chain appears once. The list is sorted by the equip value.
	/// </summary>
	public List<Prop> getEquipments()
	{
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			Prop item = this.propData[i];
			if (item.is_del == 1 && item.Type.character.equip != 0 && item.item_id.ToString().EndsWith("1"))
			{
				list.Add(item);
			}
		}
		list.Sort((Prop p1, Prop p2) => p1.Type.character.equip.CompareTo(p2.Type.character.equip));
		return list;
	}

	/// <summary>
	/// Same filter as getEquipments, applied to the accessories flag and sorted by it.
	/// </summary>
	public List<Prop> getDecorations()
	{
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			Prop item = this.propData[i];
			if (item.is_del == 1 && item.Type.character.accessories != 0 && item.item_id.ToString().EndsWith("1"))
			{
				list.Add(item);
			}
		}
		list.Sort((Prop p1, Prop p2) => p1.Type.character.accessories.CompareTo(p2.Type.character.accessories));
		return list;
	}

	/// <summary>
	/// Active props with a positive is_handsel value, in ascending is_handsel order.
	/// </summary>
	public List<Prop> getGivelist()
	{
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].is_del == 1 && this.propData[i].is_handsel > 0)
			{
				list.Add(this.propData[i]);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			for (int k = j + 1; k < list.Count; k++)
			{
				if (list[j].is_handsel > list[k].is_handsel)
				{
					Prop prop = list[j];
					list[j] = list[k];
					list[k] = prop;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Active props with a nonzero fight value, sorted ascending by that value.
	/// </summary>
	public List<Prop> getFightlist()
	{
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].is_del == 1 && this.propData[i].Type.fight != 0)
			{
				list.Add(this.propData[i]);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			for (int k = j + 1; k < list.Count; k++)
			{
				if (list[j].Type.fight > list[k].Type.fight)
				{
					Prop prop = list[j];
					list[j] = list[k];
					list[k] = prop;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Every active equipment or accessory prop, at all levels, in config order.
	/// </summary>
	public List<Prop> getEqAndDec()
	{
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].is_del == 1)
			{
				if (this.propData[i].Type.character.equip != 0 || this.propData[i].Type.character.accessories != 0)
				{
					list.Add(this.propData[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Matches on the first three digits, so id 1013 returns every active prop whose id text starts
	/// with "101". The id must have at least three digits.
	/// </summary>
	public List<Prop> getPropbyGroup(int id)
	{
		string value = id.ToString().Substring(0, 3);
		List<Prop> list = new List<Prop>();
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (this.propData[i].is_del == 1 && this.propData[i].item_id.ToString().StartsWith(value))
			{
				list.Add(this.propData[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Marks a prop active (is_del 1) and takes the server's price when its id is a key in dic, and
	/// inactive (0) otherwise. The shop and list filters above read this flag.
	/// </summary>
	public void UpdataPropItem(Dictionary<int, propCost> dic)
	{
		for (int i = 0; i < this.propData.Length; i++)
		{
			if (!dic.ContainsKey(this.propData[i].item_id))
			{
				this.propData[i].is_del = 0;
			}
			else
			{
				this.propData[i].is_del = 1;
				this.propData[i].Buy = dic[this.propData[i].item_id];
			}
		}
	}

	/// <summary>
	/// Throws if a clip name repeats. Get uses the dictionary indexer, which throws for unknown
	/// keys, so the Play methods check ContainsKey before loading a clip.
	/// </summary>
	private void Add(string key, AudioClip value)
	{
		this.sounds.Add(key, value);
	}

	private AudioClip Get(string key)
	{
		return (!(this.sounds[key] == null)) ? this.sounds[key] : null;
	}

	public AudioClip LoadAudioClip(string path)
	{
		return this.Get(path);
	}

	public bool CanPlayBackSound()
	{
		return this.BgmVolume > 0f;
	}

	/// <summary>
	/// If the current clip's name occurs anywhere inside the requested name, the request is treated
	/// as the same track. For example, current "bgm_1" and requested "bgm_1_b" count as a match. In
	/// that case music keeps playing when canPlay is true, and stops and clears otherwise. A
	/// different track restarts the source at the stored music volume.
	/// </summary>
	public void PlayBacksound(string name, bool canPlay, bool loop = true)
	{
		if (!this.sounds.ContainsKey(name))
		{
			return;
		}
		if (this.BgmAudio.clip != null && name.IndexOf(this.BgmAudio.clip.name) > -1)
		{
			if (!canPlay)
			{
				this.BgmAudio.Stop();
				this.BgmAudio.clip = null;
			}
			return;
		}
		if (canPlay)
		{
			if (this.BgmAudio.clip != null && this.BgmAudio.clip.name.Equals(name))
			{
				return;
			}
			this.BgmAudio.volume = this.BgmVolume;
			this.BgmAudio.loop = loop;
			this.BgmAudio.clip = this.LoadAudioClip(name);
			this.BgmAudio.Play();
		}
		else
		{
			this.BgmAudio.Stop();
			this.BgmAudio.clip = null;
		}
	}

	/// <summary>
	/// One dedicated source plays footsteps. A clip with the same name that is already playing is
	/// left running, while any other key cuts the current step off and starts the new clip.
	/// </summary>
	public void PlayFootAudio(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		if (!this.sounds.ContainsKey(key))
		{
			return;
		}
		if (!this.CanPlaySoundEffect())
		{
			return;
		}
		if (!this.sounds.ContainsKey(key))
		{
			return;
		}
		if (this.footAudio.clip != null && this.footAudio.clip.name.Equals(key) && this.footAudio.isPlaying)
		{
			return;
		}
		this.footAudio.volume = this.SoundVolume;
		this.footAudio.clip = this.LoadAudioClip(key);
		this.footAudio.Play();
	}

	public bool CanPlaySoundEffect()
	{
		return this.SoundVolume > 0f;
	}

	/// <summary>
	/// Plays a one-shot clip at a world position, but only when the effect volume is above zero.
	/// </summary>
	public void Play(AudioClip clip, Vector3 position)
	{
		if (!this.CanPlaySoundEffect())
		{
			return;
		}
		AudioSource.PlayClipAtPoint(clip, position);
	}

	/// <summary>
	/// Effects share a pool of AudioSources on this object. At most two copies of one clip may play
	/// at once, so a third request returns silently. Otherwise the first idle source is reused, or
	/// a new one is added, and the volume is read at play time. The pool grows as needed and is
	/// never trimmed.
	/// </summary>
	public void Play(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		if (!this.sounds.ContainsKey(key))
		{
			return;
		}
		if (!this.CanPlaySoundEffect())
		{
			return;
		}
		if (!this.sounds.ContainsKey(key))
		{
			return;
		}
		this.adslist = this.audioSource.FindAll((AudioSource s) => s.clip != null && s.clip.name.Equals(key) && s.isPlaying);
		if (this.adslist.Count >= 2)
		{
			return;
		}
		this.ads = null;
		this.ads = this.audioSource.Find((AudioSource s) => s.clip == null || !s.isPlaying);
		if (this.ads == null)
		{
			this.ads = base.gameObject.AddComponent<AudioSource>();
			this.audioSource.Add(this.ads);
		}
		this.ads.volume = this.SoundVolume;
		this.ads.clip = this.LoadAudioClip(key);
		this.ads.Play();
	}

	/// <summary>
	/// Returns the message for a numeric error key, or null when it is not in the table.
	/// </summary>
	public string getErrorbyKey(int key)
	{
		string result = null;
		foreach (ErrorCode errorCode in this.errorsTable)
		{
			if (errorCode.key == key)
			{
				result = errorCode.value;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Each reward of the type appears in the list once per point of probability, and an index is
	/// drawn from 0..99, so weights are read as percentages. For example, probabilities 70 and 30
	/// fill slots 0-69 and 70-99. The result is null when the type has no rewards.
	/// </summary>
	public Reward getRandomReward(int type)
	{
		List<Reward> randomRewardbyType = this.getRandomRewardbyType(type);
		if (randomRewardbyType == null || randomRewardbyType.Count == 0)
		{
			return null;
		}
		List<Reward> list = new List<Reward>();
		foreach (Reward item in randomRewardbyType)
		{
			if (item.probability > 0)
			{
				for (int j = 0; j < item.probability; j++)
				{
					list.Add(item);
				}
			}
		}
		System.Random random = new System.Random();
		int index = random.Next(100);
		return list[index];
	}

	/// <summary>
	/// Every reward whose random_type matches, in config order.
	/// </summary>
	public List<Reward> getRandomRewardbyType(int type)
	{
		List<Reward> list = new List<Reward>();
		foreach (Reward reward in this.rewardData)
		{
			if (reward.random_type == type)
			{
				list.Add(reward);
			}
		}
		return list;
	}

	public CheckPoint[] CheckPointData
	{
		get
		{
			return this.checkPointData;
		}
	}

	/// <summary>
	/// Checkpoints with no join requirement (join_need 0).
	/// </summary>
	public List<CheckPoint> getNomarlCheck()
	{
		List<CheckPoint> list = new List<CheckPoint>();
		foreach (CheckPoint checkPoint in this.checkPointData)
		{
			if (checkPoint.join_need == 0)
			{
				list.Add(checkPoint);
			}
		}
		return list;
	}

	/// <summary>
	/// Uses the indexer, so an unknown effect name throws rather than returning null.
	/// </summary>
	public GameObject getFxBykey(string key)
	{
		return this.fx[key];
	}

	public Dictionary<string, GameObject> Fx
	{
		get
		{
			return this.fx;
		}
	}

	/// <summary>
	/// Prices resolve in layers. A positive SDK price wins and returns at once. Otherwise the
	/// config rmb is used, replaced by the current channel's store price when positive. Finally, a
	/// matching entry in goodsData overrides all three currencies.
	/// </summary>
	public void getPropPrice(Prop p, out int pumpkin, out int tomato, out int rmb)
	{
		pumpkin = p.Buy.pumpkin;
		tomato = p.Buy.tomato;
		rmb = SDKHandler.getPrice(p.item_id);
		if (rmb > 0)
		{
			return;
		}
		rmb = p.Buy.rmb;
		if (rmb > 0)
		{
			StoreProp storeProp = this.getStoreProp(p.item_id);
			if (storeProp != null)
			{
				rmb = storeProp.price;
			}
		}
		if (this.goodsData == null)
		{
			return;
		}
		foreach (rqback_goodsData_result rqback_goodsData_result in this.goodsData)
		{
			if (rqback_goodsData_result.goods_id == p.item_id)
			{
				pumpkin = rqback_goodsData_result.price.pumpkin;
				tomato = rqback_goodsData_result.price.tomato;
				rmb = rqback_goodsData_result.price.rmb;
				break;
			}
		}
	}

	/// <summary>
	/// Only entries for the current IAP channel are considered, and the first with this prop id is
	/// returned, or null.
	/// </summary>
	public StoreProp getStoreProp(int propId)
	{
		foreach (StoreProp storeProp in this.storeProps)
		{
			if (!storeProp.channel.Equals(Channel.CurIAPChannel))
			{
				continue;
			}
			if (propId == storeProp.prop_id)
			{
				return storeProp;
			}
		}
		return null;
	}

	/// <summary>
	/// First sign-in reward matching both type and day, or null.
	/// </summary>
	public SigninData getSigninData(int type, int day)
	{
		foreach (SigninData signinData in this.signinData)
		{
			if (signinData.type == type && signinData.day == day)
			{
				return signinData;
			}
		}
		return null;
	}

	/// <summary>
	/// Lazily reads friends from Util's local copy. The setter writes through to that copy, and
	/// null clears it.
	/// </summary>
	public rqback_FriendList_result[] FriendsData
	{
		get
		{
			if (this.friendsData == null)
			{
				this.friendsData = Util.GetFriendData();
			}
			return this.friendsData;
		}
		set
		{
			if (value != null)
			{
				Util.UpdataFriendData(value);
			}
			else
			{
				Util.ClearFriendData();
			}
			this.friendsData = value;
		}
	}

	/// <summary>
	/// Goods sync has no network check, unlike the mail and friend syncs, which fall back to local
	/// handling offline.
	/// </summary>
	public void SyncData()
	{
		this.SyncGoodsData();
		this.SyncMailData(null);
		this.SyncFriendsData();
	}

	/// <summary>
	/// The rank syncs share mRankUI, which holds one UI and is cleared after its callback. When
	/// offline, the callback runs at once with false, so the UI still refreshes from locally stored
	/// data.
	/// </summary>
	public void SyncTotalRankdata(RankUI rankui)
	{
		this.mRankUI = rankui;
		if (Util.NetAvailable)
		{
			GameController.Instance.GameNet.getAllRanklist(new CallBackWithParams<bool, rqback_Rank>(this.OnSyncTotalRankdata));
		}
		else
		{
			this.OnSyncTotalRankdata(false, null);
		}
	}

	public void OnSyncTotalRankdata(bool succ, rqback_Rank rqback)
	{
		if (succ)
		{
			Util.UpdataAllrankData(rqback.result);
		}
		if (this.mRankUI != null)
		{
			this.mRankUI.OnSyncData(ERankType.eTotal);
		}
		this.mRankUI = null;
	}

	public void SyncWeekRankData(RankUI rankui)
	{
		this.mRankUI = rankui;
		if (Util.NetAvailable)
		{
			GameController.Instance.GameNet.getWeekRanklist(new CallBackWithParams<bool, rqback_Rank>(this.OnSyncWeekRankData));
		}
		else
		{
			this.OnSyncWeekRankData(false, null);
		}
	}

	public void OnSyncWeekRankData(bool succ, rqback_Rank rqback)
	{
		if (succ)
		{
			Util.UpdataWeekrankData(rqback.result);
		}
		if (this.mRankUI != null)
		{
			this.mRankUI.OnSyncData(ERankType.eWeek);
		}
		this.mRankUI = null;
	}

	public void SyncActRankData(RankUI rankui)
	{
		this.mRankUI = rankui;
		if (Util.NetAvailable)
		{
			GameController.Instance.GameNet.getActRanklist(new CallBackWithParams<bool, rqback_Rank>(this.OnSyncActRankData));
		}
		else
		{
			this.OnSyncActRankData(false, null);
		}
	}

	public void OnSyncActRankData(bool succ, rqback_Rank rqback)
	{
		if (succ)
		{
			Util.UpdataActrankData(rqback.result);
		}
		if (this.mRankUI != null)
		{
			this.mRankUI.OnSyncData(ERankType.eActive);
		}
		this.mRankUI = null;
	}

	/// <summary>
	/// When offline, the callback runs at once with false and only reloads the cache from the local
	/// store.
	/// </summary>
	public void SyncFriendsData()
	{
		if (Util.NetAvailable)
		{
			GameController.Instance.GameNet.getFriendListCall(new CallBackWithParams<bool, rqback_FriendList>(this.OnSyncFriendsData));
		}
		else
		{
			this.OnSyncFriendsData(false, null);
		}
	}

	/// <summary>
	/// On success, a null result clears the stored friends and anything else replaces them. The
	/// cache is reloaded from storage in every case.
	/// </summary>
	private void OnSyncFriendsData(bool succ, rqback_FriendList rqback)
	{
		if (succ)
		{
			if (rqback.result == null)
			{
				Util.ClearFriendData();
			}
			else
			{
				Util.UpdataFriendData(rqback.result);
			}
		}
		this.friendsData = Util.GetFriendData();
	}

	/// <summary>
	/// onCallBack holds a single callback. SyncData passes null, which replaces any callback still
	/// waiting from an earlier call.
	/// </summary>
	public void SyncMailData(Callback Onback = null)
	{
		this.onCallBack = Onback;
		if (Util.NetAvailable)
		{
			GameController.Instance.GameNet.getEmaillist(new CallBackWithParams<bool, rqback_maillist>(this.OnSyncMailData), MailDataClass.Instance.LastId);
		}
		else
		{
			this.OnSyncMailData(false, null);
		}
	}

	/// <summary>
	/// Converts each server mail into a SingleMailInfo for MailDataClass. The store is saved and
	/// the callback is invoked whether or not the request succeeded.
	/// </summary>
	public void OnSyncMailData(bool succ, rqback_maillist rqback)
	{
		if (succ)
		{
			rqback_maillist_result[] result = rqback.result;
			// No new mail: the store is still saved and the caller called back.
			if (result == null)
			{
				result = new rqback_maillist_result[0];
			}
			foreach (rqback_maillist_result rqback_maillist_result in result)
			{
				SingleMailInfo singleMailInfo = new SingleMailInfo();
				singleMailInfo.smiID = rqback_maillist_result.mail_id;
				singleMailInfo.smiType = rqback_maillist_result.mail_category;
				singleMailInfo.smiStatus = rqback_maillist_result.mail_status_first;
				singleMailInfo.smiFunction = rqback_maillist_result.mail_status_second;
				singleMailInfo.SmiContent = rqback_maillist_result.mail_content;
				singleMailInfo.SmiContentFormat = rqback_maillist_result.mail_content;
				singleMailInfo.smiSendID = rqback_maillist_result.mail_from;
				singleMailInfo.smiSendTime = rqback_maillist_result.mail_create_at;
				// The attachment is a JSON string inside the mail. A positive reward_id takes the
				// reward's fixed contents; otherwise the goods list becomes one Fixed holding an
				// Item_Prop per id and count.
				rqback_maillist_result_attachment rqback_maillist_result_attachment = JsonMapper.ToObject<rqback_maillist_result_attachment>(rqback_maillist_result.mail_attachment);
				if (rqback_maillist_result_attachment != null)
				{
					if (rqback_maillist_result_attachment.reward_id > 0)
					{
						Reward rewartbyID = this.getRewartbyID(rqback_maillist_result_attachment.reward_id);
						if (rewartbyID != null)
						{
							singleMailInfo.attachments = rewartbyID.Fix;
						}
					}
					else
					{
						int goodsCount = (rqback_maillist_result_attachment.goods == null) ? 0 : rqback_maillist_result_attachment.goods.Length;
						if (goodsCount > 0)
						{
							Item_Prop[] props = new Item_Prop[goodsCount];
							for (int j = 0; j < goodsCount; j++)
							{
								Item_Prop item_Prop = new Item_Prop();
								item_Prop.id = rqback_maillist_result_attachment.goods[j].goods_id;
								item_Prop.num = rqback_maillist_result_attachment.goods[j].goods_num;
								props.SetValue(item_Prop, j);
							}
							Fixed attachment = new Fixed();
							attachment.prop = props;
							singleMailInfo.attachments = attachment;
						}
					}
				}
				MailDataClass.Instance.ReSetSingleMailInfo(singleMailInfo);
			}
		}
		MailDataClass.Instance.SaveMailInfoLocal();
		if (this.onCallBack != null)
		{
			this.onCallBack();
		}
	}

	public void SyncGoodsData()
	{
		GameController.Instance.GameNet.getShoplistCall(new CallBackWithParams<bool, rqback_goodsData>(this.OnSyncGoodsData));
	}

	public void OnSyncGoodsData(bool succ, rqback_goodsData rqback)
	{
		if (succ)
		{
			this.goodsData = rqback.result;
		}
	}

	/// <summary>
	/// Copies the server profile into Player. currentCheckPoint is kept when the server sends 0 or
	/// less, and havedCheckPoints is kept when the server sends an empty string. The head image is
	/// handled only when its URL changed: a new non-empty URL is downloaded, and a cleared URL
	/// deletes the saved file.
	/// </summary>
	public void OnSyncPlayerData(bool succ, rqback_getPlayerData rqback)
	{
		if (!succ)
		{
			return;
		}
		rqback_getPlayerData_result result = rqback.result;
		Player.ID = result.id;
		Player.nickName = result.nickName;
		Player.integral = result.integral;
		Player.sigleintefral = result.sigleintefral;
		Player.pumpkin = result.coin;
		Player.tomato = result.diamond;
		Player.energy = result.energy;
		Player.hp = result.hp;
		Player.level = result.level;
		Player.pumpkinAddition = (float)result.coinAddition;
		Player.integralAddition = (float)result.integralAddition;
		Player.distance = result.distance;
		Player.singleDistance = result.singleDistance;
		Player.props = result.props;
		Player.fragment = result.fragment;
		Player.decoration = result.decoration;
		Player.equipment = result.equipment;
		Player.currentCheckPoint = ((result.currentCheckPoint <= 0) ? Player.currentCheckPoint : result.currentCheckPoint);
		Player.havedCheckPoints = ((string.IsNullOrEmpty(result.havedCheckPoints)) ? Player.havedCheckPoints : result.havedCheckPoints);
		Player.isNew = result.isNew;
		Player.useprops = result.useprops;
		Player.contestintegral = result.contestintegral;
		Player.rank = result.rank;
		string head_img = Player.head_img;
		Player.head_img = result.head_img;
		if (!(head_img != result.head_img))
		{
			return;
		}
		if (!string.IsNullOrEmpty(Player.head_img))
		{
			base.StartCoroutine(this.downloadHeadImg());
			return;
		}
		string weixin_headimg = Util.weixin_headimg;
		if (File.Exists(weixin_headimg))
		{
			File.Delete(weixin_headimg);
		}
	}

	/// <summary>
	/// Saves the downloaded image bytes to Util.weixin_headimg. Download and write errors are only
	/// logged, so an old file may remain in place.
	/// </summary>
	private IEnumerator downloadHeadImg()
	{
		WWW www = new WWW(Player.head_img);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debuger.Log("下载微信头像出错:" + www.error);
		}
		else if (www.isDone)
		{
			try
			{
				File.WriteAllBytes(Util.weixin_headimg, www.bytes);
			}
			catch (Exception ex)
			{
				Exception e = ex;
				Debuger.Log("保存微信头像出错:" + e.Message);
			}
		}
		yield break;
	}

	/// <summary>
	/// Records a claim of this prop stamped with DateTime.Now.Ticks as text, which IsBuyAble reads
	/// back. The array grows by one each call, and a null array starts with one element.
	/// </summary>
	public void AddFreeProp(int id)
	{
		free_prop[] freeProps = Player.freeProps;
		free_prop free_prop = new free_prop();
		free_prop.id = id;
		free_prop.buyTime = DateTime.Now.Ticks.ToString();
		if (freeProps != null)
		{
			Array.Resize<free_prop>(ref freeProps, freeProps.Length + 1);
			freeProps.SetValue(free_prop, freeProps.Length - 1);
		}
		else
		{
			freeProps = new free_prop[1];
			freeProps.SetValue(free_prop, 0);
		}
		Player.freeProps = freeProps;
	}

	/// <summary>
	/// Same as AddFreeProp, but records a friend id with the time it was given.
	/// </summary>
	public void AddFreePropFriend(int f_Id)
	{
		free_prop_friend[] freePropFriends = Player.freePropFriends;
		free_prop_friend free_prop_friend = new free_prop_friend();
		free_prop_friend.friend_id = f_Id;
		free_prop_friend.buyTime = DateTime.Now.Ticks.ToString();
		if (freePropFriends != null)
		{
			Array.Resize<free_prop_friend>(ref freePropFriends, freePropFriends.Length + 1);
			freePropFriends.SetValue(free_prop_friend, freePropFriends.Length - 1);
		}
		else
		{
			freePropFriends = new free_prop_friend[1];
			freePropFriends.SetValue(free_prop_friend, 0);
		}
		Player.freePropFriends = freePropFriends;
	}

	/// <summary>
	/// Returns true unless a claim of this id is recorded for today, and also true when no claims
	/// exist at all.
	/// </summary>
	public bool IsBuyAble(int id)
	{
		bool result = true;
		free_prop[] freeProps = Player.freeProps;
		List<free_prop> list = new List<free_prop>();
		if (freeProps != null)
		{
			foreach (free_prop free_prop in freeProps)
			{
				long ticks = 0L;
				// buyTime holds DateTime.Now.Ticks as text, so new DateTime(ticks) restores the
				// local purchase time. Entries from another calendar day, or with unparsable text,
				// are pruned from Player.freeProps as a side effect.
				if (long.TryParse(free_prop.buyTime, out ticks))
				{
					DateTime dateTime = new DateTime(ticks);
					DateTime now = DateTime.Now;
					if (dateTime.Year == now.Year && dateTime.Month == now.Month && dateTime.Day == now.Day)
					{
						list.Add(free_prop);
					}
				}
			}
			if (list.Count > 0)
			{
				freeProps = new free_prop[list.Count];
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].id == id)
					{
						result = false;
					}
					freeProps.SetValue(list[j], j);
				}
				Player.freeProps = freeProps;
			}
			else
			{
				Player.freeProps = null;
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same day-based pruning as IsBuyAble. It returns false when a gift to f_Id is
	/// recorded for today, and true otherwise, including when nothing is recorded.
	/// </summary>
	public bool HasGivedFriend(int f_Id)
	{
		bool result = true;
		free_prop_friend[] freePropFriends = Player.freePropFriends;
		List<free_prop_friend> list = new List<free_prop_friend>();
		if (freePropFriends != null)
		{
			foreach (free_prop_friend free_prop_friend in freePropFriends)
			{
				long ticks = 0L;
				if (long.TryParse(free_prop_friend.buyTime, out ticks))
				{
					DateTime dateTime = new DateTime(ticks);
					DateTime now = DateTime.Now;
					if (dateTime.Year == now.Year && dateTime.Month == now.Month && dateTime.Day == now.Day)
					{
						list.Add(free_prop_friend);
					}
				}
			}
			if (list.Count > 0)
			{
				freePropFriends = new free_prop_friend[list.Count];
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].friend_id == f_Id)
					{
						result = false;
					}
					freePropFriends.SetValue(list[j], j);
				}
				Player.freePropFriends = freePropFriends;
			}
			else
			{
				Player.freePropFriends = null;
			}
		}
		return result;
	}

	/// <summary>
	/// Every listed key must be present in Data. Find returns null for a missing key, and reading
	/// .music from it would throw partway through, leaving the later names unset.
	/// </summary>
	public void IniCommonAudio(List<CommonAudio> Data)
	{
		if (Data.Equals(null) || Data.Count.Equals(0))
		{
			return;
		}
		DataManager.BUTTON_SOUND = Data.Find((CommonAudio a) => a.key.Equals("BUTTON_SOUND")).music;
		DataManager.MAINUI_SOUND = Data.Find((CommonAudio a) => a.key.Equals("MAINUI_SOUND")).music;
		DataManager.RESULT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("RESULT_SOUND")).music;
		DataManager.NUMCHANGE_SOUND = Data.Find((CommonAudio a) => a.key.Equals("NUMCHANGE_SOUND")).music;
		DataManager.SWIP_SOUND = Data.Find((CommonAudio a) => a.key.Equals("SWIP_SOUND")).music;
		DataManager.PLAYERFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("PLAYERFOOT_SOUND")).music;
		DataManager.KARTFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("KARTFOOT_SOUND")).music;
		DataManager.DAHUANGMAFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAHUANGMAFOOT_SOUND")).music;
		DataManager.DAPAOFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAPAOFOOT_SOUND")).music;
		DataManager.DAYANGFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAYANGFOOT_SOUND")).music;
		DataManager.FEICHUANFOOT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("FEICHUANFOOT_SOUND")).music;
		DataManager.DAFEICHUAN_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAFEICHUAN_SOUND")).music;
		DataManager.DAHUANGMA_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAHUANGMA_SOUND")).music;
		DataManager.KART_SOUND = Data.Find((CommonAudio a) => a.key.Equals("KART_SOUND")).music;
		DataManager.DAPAO_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAPAO_SOUND")).music;
		DataManager.DAYANG_SOUND = Data.Find((CommonAudio a) => a.key.Equals("DAYANG_SOUND")).music;
		DataManager.FALLDOWN_SOUND = Data.Find((CommonAudio a) => a.key.Equals("FALLDOWN_SOUND")).music;
		DataManager.OBSHIT_SOUND = Data.Find((CommonAudio a) => a.key.Equals("OBSHIT_SOUND")).music;
		DataManager.ONLAND_SOUND = Data.Find((CommonAudio a) => a.key.Equals("ONLAND_SOUND")).music;
		DataManager.NC_BGM = Data.Find((CommonAudio a) => a.key.Equals("NC_BGM")).music;
		DataManager.DC_BGM = Data.Find((CommonAudio a) => a.key.Equals("DC_BGM")).music;
		DataManager.GL_BGM = Data.Find((CommonAudio a) => a.key.Equals("GL_BGM")).music;
		DataManager.MUSIC_BGM = Data.Find((CommonAudio a) => a.key.Equals("MUSIC_BGM")).music;
		DataManager.SECOND = Data.Find((CommonAudio a) => a.key.Equals("SECOND")).music;
	}

	/// <summary>
	/// Stops footsteps and every pooled effect source. Background music in BgmAudio keeps playing.
	/// </summary>
	public void stopAllAudio()
	{
		this.footAudio.Stop();
		this.footAudio.clip = null;
		foreach (AudioSource audioSource in this.audioSource)
		{
			audioSource.Stop();
			audioSource.clip = null;
		}
	}

	/// <summary>
	/// Requires havedCheckPoints to be non-null. It adds the map id of every checkpoint whose
	/// distance requirement the player has reached. For example, "1,2" with distance 5000 and map 3
	/// needing 4000 becomes "1,2,3".
	/// </summary>
	public void UnlockCheckPoints()
	{
		List<string> list = new List<string>(Player.havedCheckPoints.Split(new char[]
		{
			','
		}));
		foreach (CheckPoint checkPoint in this.checkPointData)
		{
			if (checkPoint.Unlock_need.total_distance <= Player.distance && !list.Contains(checkPoint.map_id.ToString()))
			{
				list.Add(checkPoint.map_id.ToString());
			}
		}
		Player.havedCheckPoints = string.Join(",", list.ToArray());
	}

	/// <summary>
	/// Requires Player.props to be non-null. It returns the first entry with this id, or null.
	/// </summary>
	public player_prop getPlayerPropByID(int id)
	{
		player_prop[] props = Player.props;
		foreach (player_prop player_prop in props)
		{
			if (player_prop.id == id)
			{
				return player_prop;
			}
		}
		return null;
	}

	/// <summary>
	/// Has no break, so when names repeat this returns the last match, unlike getPropbyObjName,
	/// which returns the first.
	/// </summary>
	public Prop getPropIdByName(string objName)
	{
		Prop result = null;
		foreach (Prop prop in this.propData)
		{
			if (prop.objname.Equals(objName))
			{
				result = prop;
			}
		}
		return result;
	}

	/// <summary>
	/// Parses the useprops JSON on every call and returns the count for this id, or 0.
	/// </summary>
	public int getusePropNumById(int id)
	{
		int num = 0;
		if (!string.IsNullOrEmpty(Player.useprops))
		{
			List<Item_Prop> list = JsonMapper.ToObject<List<Item_Prop>>(Player.useprops);
			Item_Prop item_Prop = list.Find((Item_Prop m) => m.id.Equals(id));
			if (item_Prop != null)
			{
				num = item_Prop.num;
			}
		}
		return num;
	}

	/// <summary>
	/// Candidates are active shop props sold either through a store entry with a channel id or for
	/// tomato or pumpkin. Random.Range with int bounds excludes the upper bound, so every index is
	/// valid when the list has at least one element.
	/// </summary>
	public Prop getPropRandom()
	{
		List<Prop> list = new List<Prop>(this.propData);
		list = list.FindAll(delegate(Prop o)
		{
			StoreProp storeProp = this.getStoreProp(o.item_id);
			if (o.is_del.Equals(1))
			{
				if (o.Type.shop.treasure > 0 || o.Type.shop.propp > 0)
				{
					if (storeProp != null && !string.IsNullOrEmpty(storeProp.channel_id))
					{
						return true;
					}
					if (o.Buy.tomato > 0 || o.Buy.pumpkin > 0)
					{
						return true;
					}
				}
			}
			return false;
		});
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

	/// <summary>
	/// Props that are not flagged inactive and whose fight value is above 10.
	/// </summary>
	public List<Prop> getFileProp()
	{
		List<Prop> list = new List<Prop>(this.propData);
		list = list.FindAll((Prop p) => p.is_del != 0 && p.Type.fight > 10);
		return list;
	}

	public string[] IOS_phaseids
	{
		get
		{
			return this.ios_Phaseids;
		}
	}

	/// <summary>
	/// The first response is cached. Later calls return it at once with true and send no request,
	/// even if that first call reported failure. Only one callback is held while a request is
	/// pending.
	/// </summary>
	public void getSigninData(CallBackWithParams<bool, rqback_Signin> call)
	{
		if (this.rqbackSignin != null)
		{
			if (call != null)
			{
				call(true, this.rqbackSignin);
			}
		}
		else
		{
			this.signinCallback = call;
			GameController.Instance.GameNet.signinCall(new CallBackWithParams<bool, rqback_Signin>(this.OnSigninCall), 1);
		}
	}

	/// <summary>
	/// A non-null response resets the counters and the signined flag. Counts are recomputed only on
	/// success, so a failed but non-null response leaves both counters at 0.
	/// </summary>
	public void OnSigninCall(bool succ, rqback_Signin rqback)
	{
		this.rqbackSignin = rqback;
		if (rqback != null)
		{
			this.signined = true;
			this.signinNum = (this.unsigninNum = 0);
			if (succ)
			{
				this.SetSignData();
			}
		}
		if (this.signinCallback != null)
		{
			this.signinCallback(succ, rqback);
		}
	}

	/// <summary>
	/// Walks 28 slots against today's day number. Slots before today add to signinNum or
	/// unsigninNum; today's slot and later ones add only to signinNum, and today's slot sets
	/// signined. For example, on day 5 with marks on days 1, 2, 4 and 5, this gives signinNum 4,
	/// unsigninNum 1 and signined true. On days 29-31 every slot counts as past and signined stays
	/// true.
	/// </summary>
	private void SetSignData()
	{
		int day = DateTime.Now.Day;
		for (int i = 0; i < 28; i++)
		{
			int mark = this.getDay(this.rqbackSignin.result, i);
			int slotDay = i + 1;
			if (slotDay < day)
			{
				if (mark > 0)
				{
					this.signinNum++;
				}
				else
				{
					this.unsigninNum++;
				}
			}
			else
			{
				if (day == slotDay)
				{
					this.signined = (mark > 0);
				}
				if (mark > 0)
				{
					this.signinNum++;
				}
			}
		}
	}

	/// <summary>
	/// Maps index 0..27 to Day1..Day28. Any other index returns 0, which reads as not signed.
	/// </summary>
	public int getDay(rqback_Signin_result result, int index)
	{
		int mark = 0;
		switch (index)
		{
		case 0:
			mark = result.signin.Day1;
			break;
		case 1:
			mark = result.signin.Day2;
			break;
		case 2:
			mark = result.signin.Day3;
			break;
		case 3:
			mark = result.signin.Day4;
			break;
		case 4:
			mark = result.signin.Day5;
			break;
		case 5:
			mark = result.signin.Day6;
			break;
		case 6:
			mark = result.signin.Day7;
			break;
		case 7:
			mark = result.signin.Day8;
			break;
		case 8:
			mark = result.signin.Day9;
			break;
		case 9:
			mark = result.signin.Day10;
			break;
		case 10:
			mark = result.signin.Day11;
			break;
		case 11:
			mark = result.signin.Day12;
			break;
		case 12:
			mark = result.signin.Day13;
			break;
		case 13:
			mark = result.signin.Day14;
			break;
		case 14:
			mark = result.signin.Day15;
			break;
		case 15:
			mark = result.signin.Day16;
			break;
		case 16:
			mark = result.signin.Day17;
			break;
		case 17:
			mark = result.signin.Day18;
			break;
		case 18:
			mark = result.signin.Day19;
			break;
		case 19:
			mark = result.signin.Day20;
			break;
		case 20:
			mark = result.signin.Day21;
			break;
		case 21:
			mark = result.signin.Day22;
			break;
		case 22:
			mark = result.signin.Day23;
			break;
		case 23:
			mark = result.signin.Day24;
			break;
		case 24:
			mark = result.signin.Day25;
			break;
		case 25:
			mark = result.signin.Day26;
			break;
		case 26:
			mark = result.signin.Day27;
			break;
		case 27:
			mark = result.signin.Day28;
			break;
		}
		return mark;
	}

	/// <summary>
	/// Assigned in Start, so it is null until this component's first Start has run.
	/// </summary>
	public static DataManager instance;

	public Callback Finish;

	public CallBackWithParams<int, int> OnLoading;

	/// <summary>
	/// Number of loaders that have finished; loadDataDone compares it with finishMax.
	/// </summary>
	private int finishIndex;

	private Dictionary<string, AudioClip> sounds;

	private Dictionary<string, GameObject> fx;

	private font[] uiFontTable;

	private ErrorCode[] errorsTable;

	private Notice[] noticeData;

	private Prop[] propData;

	private Reward[] rewardData;

	private Fragment[] fragmentData;

	private Achievement[] achievementData;

	private Level[] levelData;

	private Task[] taskData;

	private SigninData[] signinData;

	private CheckPoint[] checkPointData;

	private string[] ios_Phaseids;

	private StoreProp[] storeProps;

	public static AndroidNotification energyNotification;

	public static AndroidNotification quitNotification;

	/// <summary>
	/// The most recent copy made by inPlyaer_zs. A new call replaces the reference without
	/// destroying the earlier object.
	/// </summary>
	private GameObject Player_zs;

	private Dictionary<string, UnityEngine.Object> zsList;

	/// <summary>
	/// Created in Start; PlayBacksound and BgmVolume's setter drive it.
	/// </summary>
	private AudioSource BgmAudio;

	private AudioSource footAudio;

	private List<AudioSource> audioSource;

	private AudioSource ads;

	private List<AudioSource> adslist;

	/// <summary>
	/// Server prices filled by OnSyncGoodsData. When an entry matches, getPropPrice uses it over
	/// every other source.
	/// </summary>
	public rqback_goodsData_result[] goodsData;

	private rqback_FriendList_result[] friendsData;

	private RankUI mRankUI;

	private Callback onCallBack;

	public bool IsContestTime;

	/// <summary>
	/// Starts true and is set again by OnSigninCall; SetSignData then sets it from today's slot.
	/// </summary>
	public bool signined = true;

	public rqback_Signin rqbackSignin;

	private CallBackWithParams<bool, rqback_Signin> signinCallback;

	public int signinNum;

	public int unsigninNum;
}
