/*
 * Bridges the game to native Android code through the current Unity activity. The single instance
 * stores itself in the static instance field on Awake and is kept across scene loads. weixin_Login
 * and Share first require Util.NetAvailable and then ask the activity's IsInstallWX method before
 * calling Login or Share; either failed check shows an alert instead. Weixincallback_LoginSuccess
 * forwards a login code to GameController, and Weixincallback_shareSuccess opens a gift screen
 * worth 50 tomato.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AndroidNativeClass : MonoBehaviour
{
	private const string SHAREURL="http://www.game-portal.example/";
	public static AndroidNativeClass instance;
	[DllImport ("__Internal")]
	private extern static void weixinLoginByIos(); 
	[DllImport ("__Internal")]
	private extern static void ShareByIos(string title,string desc,string url);
	[DllImport("__Internal")]
	public extern static bool isWXAppInstalled();
	[DllImport("__Internal")]
	private extern static bool isWXAppSupportApi();

	
	void Awake ()
	{
		// The newest Awake wins, so a second copy of this component would replace the static
		// reference.
		instance=this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Keeps this object, and therefore the static instance, alive across scene changes.
		DontDestroyOnLoad (this);
	}
	
	public void weixin_Login()
	{
		if(!Util.NetAvailable)
		{
			UIController.Instance.ShowAlertUI("UI/Alert_yesUI","提示","请链接网络！",null);
			return;
		}

		if(CallAndroidMethod<bool>("IsInstallWX"))
		{
			CallAndroidMethod("Login");
		}
		else
		{
			UIController.Instance.ShowAlertUI("UI/Alert_yesUI","提示","请安装最新版微信客户端!",null);
		}
	}
	
	public void Share()
	{
		if(!Util.NetAvailable)
		{
			UIController.Instance.ShowAlertUI("UI/Alert_yesUI","提示","请链接网络！",null);
			return;
		}
		if(CallAndroidMethod<bool>("IsInstallWX"))
		{
			CallAndroidMethod("Share",new object[]{"小羊肖恩大跑酷","小羊肖恩大跑酷",SHAREURL});
		}
		else
		{
			UIController.Instance.ShowAlertUI("UI/Alert_yesUI","提示","请安装最新版微信客户端!",null);
		}
	}

	public void Weixincallback_LoginSuccess(string code)
	{
		// A null or empty code is dropped, so GameController only receives a usable login code.
		if(string.IsNullOrEmpty(code))
			return;
		GameController.Instance.OnWeiXinLogin (code);
	}
	
	public void Weixincallback_shareSuccess(string str)
	{
		GameObject gift=UIController.Instance.ShowTopUI("UI/GetGiftUI");
		GetGiftUI getGiftUI= gift.GetComponent<GetGiftUI>();
		// The share reward is a fresh Fixed with only tomato set, here to 50.
		Fixed shareGift = new Fixed();	
		shareGift.tomato=50;
		getGiftUI.Gift=shareGift;
	}

	/// <summary>
	/// Each call looks up UnityPlayer.currentActivity and disposes both Java handles afterwards. A
	/// null parms calls the no-argument Java method; otherwise the array elements become its
	/// arguments.
	/// </summary>
	public static void CallAndroidMethod(string methodName,object[] parms=null)
	{
		using(AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject currentActivity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				if(parms==null)
				{
					currentActivity.Call(methodName);
				}
				else
				{
					currentActivity.Call(methodName,parms);
				}
			}
		}
	}
	
	/// <summary>
	/// Same lookup as the void overload, but returns the Java result converted to T, as when
	/// IsInstallWX is read as bool.
	/// </summary>
	public static T CallAndroidMethod<T>(string methodName,object[] parms=null)
	{
		using(AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject currentActivity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				if(parms==null)
				{
					return currentActivity.Call<T>(methodName);
				}
				else
				{
					return currentActivity.Call<T>(methodName,parms);
				}
			}
		}
	}
}
