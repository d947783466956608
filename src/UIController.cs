/*
 * Keeps the screen-level NGUI panels as one persistent singleton. Each panel is loaded from a
 * resource path under this transform, scaled by the game's vertical scale and cached in a holder
 * field, then shown, hidden or destroyed. The main UI and one secondary screen exclude each other:
 * showing either hides the other, and both use the main top bar. Secondary and top screens are
 * tracked by path, so asking again for the same path reuses the loaded object, while a new path
 * destroys the old one and unloads unused assets. Alert button clicks come back through this class
 * before the caller's callback runs, and HUD messages are queued and shown 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.nucleus.keele.assetbundlemanager;

public class UIController : MonoBehaviour
{
	/// <summary>
	/// Resource paths for GameController.LoadPrefab. The public ones can be passed in from outside
	/// as the path argument of ShowSecendUI, ShowTopUI, ShowAlertUI or DestroyUI.
	/// </summary>
	public const string UICONTROLLER_PATH = "UI/UIController";
	const string MAINUI_PATH = "UI/MainUI";
	const string LOADINGUI_PATH = "UI/LoadingUI";
	public const string NOTNETWORKUI_PATH = "UI/NotNetworkUI";
	const string MAINTOP_PATH = "UI/MainTop";
	public const string ALERT_YESUI_PATH = "UI/Alert_yesUI";
	public const string ALERT_YESNOUI_PATH = "UI/Alert_yesnoUI";
	const string UI_ROLE_PATH = "UI/UI_Role";
	public const string LOGINUI_PATH = "UI/LoginUI";
	public const string LUCYDRAWUI_PATH = "UI/LucydrawUI";
	public const string SETTINGUI_PATH = "UI/SettingUI";
	public const string DRESSUI_PATH = "UI/DressUI";
	public const string FRIENDUI_PATH = "UI/FriendUI";
	public const string FRIENDOPERATION_PATH = "UI/FriendOperation";
	public const string ADDFRIENDUI_PATH = "UI/AddFriendUI";
	public const string MAILUI_PATH = "UI/MailUI";
	public const string ACHIEVEMENTUI_PATH = "UI/AchievementUI";
	public const string RANKUI_PATH = "UI/RankUI";
	public const string SHOPUI_PATH = "UI/ShopUI";
	public const string SIGNINUI_PATH = "UI/SigninUI";
	public const string CHECKPOINTUI_PATH = "UI/CheckpointUI";
	public const string FIGHTPROPUI_PATH = "UI/fightPropUI";
	public const string GETGIFTUI_PATH = "UI/GetGiftUI";
	public const string WAITINGUI_PATH = "UI/WaitingUI";
	public const string FRAGMENTUI_PATH = "UI/FragmentUI";
	public const string UIEFFECT_PATH = "UI/UIEffect";
	public const string GAMEUI_PATH = "UI/GameUI";
	public const string RELIVEUI_PATH = "UI/ReliveUI";
	public const string RESULTUI_PATH = "UI/ResultUI";
	public const string PAUSEUI_PATH = "UI/PauseUI";
	public const string EXCLAMATION_MARK_PATH = "UI/Exclamationmark";

	
	private UICamera mUICamera;
	private Transform mTran;
	
	private GameObject loadingHolder = null;
	
	private LoadingUI loadingUI = null;
	
	private GameObject mainUIHolder = null;
	
	private GameObject mainTopHolder = null;
	
	private GameObject secendUIHolder = null;
	
	/// <summary>
	/// Path of the loaded secondary screen, or empty when none is loaded. ShowSecendUI compares
	/// against it to choose between reusing and reloading.
	/// </summary>
	private string curSecendUI = string.Empty;

	private GameObject topUIHolder = null;
	
	/// <summary>
	/// Path of the loaded top screen, or empty; it works like curSecendUI but for ShowTopUI.
	/// </summary>
	private string curTopUI = string.Empty;
	
	private GameObject alertUIHolder = null;

	private GameObject gameUIHolder = null;

	private GameObject waitingHolder = null;

	/// <summary>
	/// Public field that must be set before ShowTxt runs, since every queued message is added to
	/// it.
	/// </summary>
	public HUDText hudText = null;

	public static UIController Instance;


	/// <summary>
	/// Publishes the constructed component as the shared Instance used by the rest of the game.
	/// </summary>
	public UIController ()
	{
		Instance = this;
	}


	/// <summary>
	/// Pending HUD messages, drained one at a time by the private ShowTxt.
	/// </summary>
	Queue<string> txtQueue = new Queue<string>();
	
	public UICamera MUICamera {
		get {
			return mUICamera;
		}
	}
	
	public string CurSecendUI {
		get {
			return curSecendUI;
		}
	}


	/// <summary>
	/// Survives scene loads so the cached holders stay valid, and takes the UICamera from a child
	/// object.
	/// </summary>
	private void Awake(){
		DontDestroyOnLoad(this);
		mUICamera = GetComponentInChildren<UICamera>();
		mTran = transform;
	}

	/// <summary>
	/// Loads the effect layer next to this controller, binds it to the UI camera for coordinate
	/// conversion and starts it hidden. The hide methods below reach UIEffectController.Instance,
	/// so this must run before them.
	/// </summary>
	public void InitUIEffect ()
	{
		GameObject ob = GameController.LoadPrefab(UIEFFECT_PATH, mTran.parent, true);
		UIEffectController effect = ob.GetComponent<UIEffectController>();
		Camera cam = mUICamera.GetComponent<Camera> ();
		effect.Init (cam);
		effect.HideUIEffect ();
	}

	public void InitUIRole()
	{
		GameController.LoadPrefab(UI_ROLE_PATH, mTran.parent, true);

	}


	/// <summary>
	/// Every panel becomes a child of this transform with a uniform scale; for example, a ScaleV of
	/// 0.8 gives a localScale of (0.8, 0.8, 0.8).
	/// </summary>
	GameObject LoadUI(string path)
	{
		GameObject holder = GameController.LoadPrefab(path, mTran, true);

		float scale = GameController.Instance.ScaleV;
		holder.transform.localScale = Vector3.one * scale;
		return holder;
	}
	
	/// <summary>
	/// Hides any secondary screen first, then loads the main UI once and reactivates it on later
	/// calls, along with the top bar.
	/// </summary>
	public GameObject ShowMainUI()
	{
		HideSecendUI ();
		
		if (mainUIHolder == null)
		{
			mainUIHolder = LoadUI(MAINUI_PATH);
		}
		mainUIHolder.SetActive(true);
		ShowMainTop ();
		
		return mainUIHolder;
	}
	
	/// <summary>
	/// Also hides the effect layer and the role display. The returned holder is null if the main UI
	/// was never loaded.
	/// </summary>
	public GameObject HideMainUI()
	{
		UIEffectController.Instance.HideUIEffect ();
		ShaunController.Instance.Hide(false);
		if (mainUIHolder != null)
		{
			mainUIHolder.SetActive(false);
		}
		HideMainTop ();
		return mainUIHolder;
	}
	
	public void DestroyMainUI()
	{
		UIEffectController.Instance.HideUIEffect ();
		ShaunController.Instance.Hide(false);
		if (mainUIHolder != null)
		{
			Destroy(mainUIHolder);
		}
		
		mainUIHolder = null;
	}
	
	public GameObject ShowMainTop()
	{
		if (mainTopHolder == null)
		{
			mainTopHolder = LoadUI(MAINTOP_PATH);
		}
		mainTopHolder.SetActive(true);
		
		return mainTopHolder;
	}
	
	public GameObject HideMainTop()
	{
		if (mainTopHolder != null)
		{
			mainTopHolder.SetActive(false);
		}
		
		return mainTopHolder;
	}
	
	public void DestroyMainTop()
	{
		if (mainTopHolder != null)
		{
			Destroy(mainTopHolder);
		}
		
		mainTopHolder = null;
	}
	
	/// <summary>
	/// The LoadingUI component is cached together with its holder, and later calls return it
	/// without a new lookup.
	/// </summary>
	public LoadingUI ShowLoadingUI()
	{
		if (loadingHolder == null)
		{
			loadingHolder = LoadUI(LOADINGUI_PATH);
			loadingUI = loadingHolder.GetComponent<LoadingUI>();
		}
		loadingHolder.SetActive(true);
		
		return loadingUI;
	}
	
	public GameObject HideLoadingUI()
	{
		if (loadingHolder != null)
		{
			loadingHolder.SetActive(false);
		}
		
		return loadingHolder;
	}

	public void DestroyLoadingUI()
	{
		if (loadingHolder != null)
		{
			Destroy(loadingHolder);
		}
		
		loadingUI = null;
		loadingHolder = null;
	}
	
	/// <summary>
	/// Hides the main UI first. When showTop is false the top bar, which HideMainUI just hid, stays
	/// hidden.
	/// </summary>
	public GameObject ShowSecendUI(string path, bool showTop=true)
	{
		HideMainUI ();
		
		// For example, calling this with SHOPUI_PATH twice loads the shop once; a later call with
		// FRIENDUI_PATH destroys the shop and then loads the friend screen.
		if (!curSecendUI.Equals(path))
		{
			DestroySecendUI();
			curSecendUI = path;
			
			secendUIHolder = LoadUI(path);
		}
		secendUIHolder.SetActive(true);
		
		if (showTop) {
			ShowMainTop ();
		}
		
		return secendUIHolder;
	}
	
	public GameObject HideSecendUI()
	{
		UIEffectController.Instance.HideUIEffect ();
		ShaunController.Instance.Hide(false);
		HideMainTop ();
		
		if (secendUIHolder != null)
		{
			secendUIHolder.SetActive(false);
		}
		
		return secendUIHolder;
	}
	
	public void DestroySecendUI()
	{
		// Runs while curSecendUI still holds the old path, which is cleared on the next line.
		GameController.RemovePrefab(curSecendUI);
		curSecendUI = string.Empty;
		UIEffectController.Instance.HideUIEffect ();
		ShaunController.Instance.Hide(false);
		HideMainTop ();
		
		if (secendUIHolder != null)
		{
			Destroy(secendUIHolder);
		}
		
		secendUIHolder = null;
		
		// Frees assets that the destroyed screen alone referenced.
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Like ShowSecendUI but for an overlay layer: it does not touch the main UI, the top bar or
	/// the active state.
	/// </summary>
	public GameObject ShowTopUI(string path)
	{
		if (!curTopUI.Equals(path))
		{
			DestroyTopUI();
			curTopUI = path;
			
			topUIHolder = LoadUI(path);
		}

		return topUIHolder;
	}
	
	public void DestroyTopUI()
	{
		GameController.RemovePrefab(curTopUI);
		curTopUI = string.Empty;
		
		if (topUIHolder != null)
		{
			Destroy(topUIHolder);
		}
		
		topUIHolder = null;
		
		Resources.UnloadUnusedAssets ();
	}
	
	/// <summary>
	/// Routes to whichever tracked slot holds this path, checking the secondary screen first; a
	/// path in neither slot is ignored.
	/// </summary>
	public void DestroyUI(string path)
	{
		if (curSecendUI.Equals (path))
		{
			DestroySecendUI();
		}
		else if (curTopUI.Equals (path))
		{
			DestroyTopUI();
		}
	}

	public GameObject ShowWaiting(){
		if (waitingHolder == null)
		{
			waitingHolder = LoadUI(WAITINGUI_PATH);
		}
		waitingHolder.SetActive(true);

		return waitingHolder;
	}

	public void HideWaiting(){
		if (waitingHolder != null)
		{
			waitingHolder.SetActive(false);
		}
	}

	public void DestroyWaiting(){
		if (waitingHolder != null)
		{
			Destroy(waitingHolder);
		}

		waitingHolder = null;
	}

	CallBackWithParams<bool> onAlertUIColse;

	/// <summary>
	/// One alert exists at a time, because any previous one is destroyed before the new one loads.
	/// The callback receives true from the confirm path and false from cancel or close.
	/// </summary>
	public GameObject ShowAlertUI(string path, string titleStr="", string contentStr="", CallBackWithParams<bool> onClose=null)
	{
		onAlertUIColse = onClose;
		DestroyAlertUI();
		if (alertUIHolder == null)
		{
			alertUIHolder = LoadUI(path);
		}
		switch (path)
		{
		case ALERT_YESNOUI_PATH:
			Alert_yesno alertyesno = alertUIHolder.GetComponent<Alert_yesno>();
			alertyesno.yesBt.onClick.Clear ();
			alertyesno.yesBt.onClick.Add (new EventDelegate (OnAlertSureBtnClick));
			alertyesno.noBt.onClick.Clear ();
			alertyesno.noBt.onClick.Add (new EventDelegate (OnAlertCancelBtnClick));
			alertyesno.content.text = contentStr;
			alertyesno.title.text = titleStr;
			break;
		case ALERT_YESUI_PATH:
			Alert_yesUI alertyes = alertUIHolder.GetComponent<Alert_yesUI>();
			alertyes.content.text = contentStr;
			alertyes.title.text = titleStr;
			alertyes.yesBt.onClick.Clear ();
			alertyes.yesBt.onClick.Add (new EventDelegate (OnAlertSureBtnClick));
			// For these three exact content strings the close button is shown and the confirm
			// label points to the shop; OnAlertSureBtnClick checks the same strings.
			if(contentStr.Equals("番茄不足!") || contentStr.Equals("南瓜不足!") || contentStr.Equals("挑战券不足！"))
			{
				alertyes.closeBt.gameObject.SetActive(true);
				UILabel label = alertyes.yesBt.GetComponentsInChildren<UILabel>()[0];
				label.text = "前往商店";
			}
			else
			{
				alertyes.closeBt.gameObject.SetActive(false);
				UILabel label = alertyes.yesBt.GetComponentsInChildren<UILabel>()[0];
				label.text = "知道了";
			}
			alertyes.closeBt.onClick.Clear ();
			alertyes.closeBt.onClick.Add (new EventDelegate (OnAlertCancelBtnClick));
			break;
		// Only the title is set here; the content text is left as loaded and the close button is
		// hidden.
		case NOTNETWORKUI_PATH:
			Alert_yesUI yesUI = alertUIHolder.GetComponent<Alert_yesUI>();
			yesUI.title.text = "网络连接失败";
			yesUI.yesBt.onClick.Clear ();
			yesUI.yesBt.onClick.Add (new EventDelegate (OnAlertSureBtnClick));
			yesUI.closeBt.gameObject.SetActive(false);
			break;
		}
		return alertUIHolder;
	}
	
	public GameObject HideAlertUI()
	{
		if (alertUIHolder != null)
		{
			alertUIHolder.SetActive(false);
		}
		
		return alertUIHolder;
	}
	
	public void DestroyAlertUI()
	{
		if (alertUIHolder != null)
		{
			Destroy(alertUIHolder);
		}
		
		alertUIHolder = null;
	}
	
	/// <summary>
	/// When the alert has an Alert_yesUI with one of the three listed contents, confirm opens the
	/// shop for the player's own props, with FriendId set to -1.
	/// </summary>
	void OnAlertSureBtnClick()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		Alert_yesUI yesUI = alertUIHolder.GetComponent<Alert_yesUI>();
		if(yesUI != null)
		{
			string content = yesUI.content.text;
			if(content.Equals("番茄不足!") || content.Equals("南瓜不足!") || content.Equals("挑战券不足！"))
			{
				GameObject ob = ShowSecendUI(SHOPUI_PATH, true);
				ShopUI shopui = ob.GetComponent<ShopUI>();
				if(shopui != null)
				{
					shopui.FriendId = -1;
					shopui.Operate = PropOperate.up;
					shopui.ShowProps();
				}
			}
		}
		// The alert is destroyed before the callback, so an alert the callback opens is not
		// destroyed straight away.
		DestroyAlertUI ();
		if (onAlertUIColse != null) {
			onAlertUIColse(true);
		}
	}

	void OnAlertCancelBtnClick()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		DestroyAlertUI ();
		if (onAlertUIColse != null) {
			onAlertUIColse(false);
		}
	}

	/// <summary>
	/// The current secondary screen is destroyed, not just hidden, so entering gameplay releases
	/// its assets.
	/// </summary>
	public GameObject ShowGameUI()
	{
		DestroySecendUI();
		HideMainUI ();
		if (gameUIHolder == null)
		{
			gameUIHolder = LoadUI(GAMEUI_PATH);
		}
		gameUIHolder.SetActive(true);

		return gameUIHolder;
	}

	public GameObject HideGameUI()
	{
		if (gameUIHolder != null)
		{
			gameUIHolder.SetActive(false);
		}
		
		return gameUIHolder;
	}
	
	public void DestroyGameUI()
	{
		GameController.RemovePrefab(GAMEUI_PATH);
		if (gameUIHolder != null)
		{
			Destroy(gameUIHolder);
		}
		
		gameUIHolder = null;
		
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Messages are always queued. The display loop starts only when no timed call is pending, so
	/// rapid calls are spaced out instead of overlapping.
	/// </summary>
	public void ShowTxt(string msg){
		txtQueue.Enqueue (msg);
		if (!IsInvoking ("ShowTxt")) {
			ShowTxt();
		}
	}

	/// <summary>
	/// Shows one message and schedules itself 0.2 seconds later; it stops once the queue is empty.
	/// Five queued messages take about 0.8 seconds to appear.
	/// </summary>
	void ShowTxt(){
		if (txtQueue.Count > 0) {
			string msg = txtQueue.Dequeue();
			hudText.Add (msg, Color.white, 0);
			Invoke("ShowTxt", 0.2f);
		}
	}
	
	/// <summary>
	/// Destroys the alert, game, loading, top bar, main, secondary, top and waiting layers in that
	/// order; the main and secondary steps also hide the effect layer.
	/// </summary>
	public void DestroyAll(){
		DestroyAlertUI ();
		DestroyGameUI ();
		DestroyLoadingUI ();
		DestroyMainTop ();
		DestroyMainUI ();
		DestroySecendUI ();
		DestroyTopUI ();
		DestroyWaiting ();
	}

}
