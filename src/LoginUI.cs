/*
 * Runs the login screen: a tourist button, a WeChat button shown only where the native layer
 * reports WeChat installed, a user-agreement checkbox and two background textures that scroll
 * endlessly. Tourist login goes through the game network layer and then either syncs player data
 * or enters the game directly. WeChat login needs a network and a ticked agreement before it calls
 * the native login. InitScroll lays out the textures and runs again whenever the background
 * changes size.
 */
using UnityEngine;
using Junfine.Debuger;

public class LoginUI : MonoBehaviour
{
    public UITexture bg;
	public UIButton touristBt;
	public UIButton weixinBt;

	public UITexture Tex_1;
	public UITexture Tex_2;

    public GameObject userProtocolLink;
    public GameObject userProtocolState;
    public GameObject userProtocol;

    TweenPosition tp_1;
    TweenPosition tp_2;
    float max_X;
    float beginX;
    float base_y;

    Transform t1, t2;
    Transform tempT;
	UILabel weixinBtLabel, touristBtLabel;
    void Awake ()
	{
		weixinBtLabel = weixinBt.GetComponentInChildren<UILabel> ();
        touristBtLabel = touristBt.GetComponentInChildren<UILabel> ();

        touristBtLabel.text = "进入游戏";
        InitScroll ();
        bg.onChange = OnBgChange;
    }
    
    void Start ()
    {
        userProtocolLink.SetActive (true);
        userProtocolState.SetActive (true);

        // Off the iPhone player, the buttons keep their scene state plus the tourist label set in
        // Awake.
        if (Application.platform != RuntimePlatform.IPhonePlayer) {
            return;
        }

		bool enableWX = AndroidNativeClass.isWXAppInstalled ();

		if (enableWX && Channel.CurLogin.Equals ("login_weixin")) {
			weixinBtLabel.text =  "进入游戏";
			touristBt.gameObject.SetActive(false);
		} else  {
			weixinBt.gameObject.SetActive(enableWX);
			weixinBtLabel.text =  "微信登录";
			touristBt.gameObject.SetActive(true);
		}
    }

	private void InitScroll ()
	{
		// With a 1000-wide background and an 800-wide texture, max_X is 500, Tex_1 sits at x 400
		// and Tex_2 starts at 1300.
		max_X = bg.width / 2f;
		float w = Tex_1.width / 2f;
		base_y = bg.height / 2f;
		beginX = max_X + Tex_1.width;
		Tex_1.transform.localPosition = new Vector3 (w, -base_y, 0);
		Tex_2.transform.localPosition = new Vector3 (beginX, -base_y, 0);
		
		t1 = Tex_1.transform;
		t2 = Tex_2.transform;
	}

	private void OnBgChange ()
	{
		InitScroll ();
	}

	void FixedUpdate ()
	{
		float leadX = t1.localPosition.x;
		// Once the leading texture's x reaches -max_X, the two swap roles, so the old follower
		// leads and the old leader is moved behind it.
		if (leadX <= -max_X) {
			tempT=t1;
			t1=t2;
			t2=tempT;
		}
		// The follower is placed one texture width to the right of the leader with a 2-unit
		// overlap, using leadX as read before this step's Translate.
		t2.localPosition = new Vector3 (leadX - 2, t1.localPosition.y, 0) + new Vector3 (Tex_2.width, 0, 0);
		Vector3 translate = Vector3.left * Time.deltaTime * 0.1f;
		t1.Translate (translate);
	}

	public void OnTouristBtClick ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		GameController.Instance.GameNet.touristLoginCall (touristLoginCallback);
	}

	void touristLoginCallback (bool succ)
	{
		if (succ) {
			//请求服务器数据
			GameController.Instance.GameNet.SyncData2Service (GameController.Instance.OnGetPlayerData);
		} else {
			// A failed tourist login still lets the player into the game.
			GameController.Instance.OnEnterGame ();
		}
	}

	public void OnWeiXinBtClick ()
	{
        Debuger.Log("weixinBt_click");
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		if (!Util.NetAvailable)
			return;
        // An inactive state object means the agreement is unticked; ChangeUserProtocol toggles it.
        if(!userProtocolState.activeSelf) {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "请阅读并同意用户协议。", null);
            return;
        }
		AndroidNativeClass.instance.weixin_Login (); //微信登录
	}


    public void ChangeUserProtocol() {
        userProtocolState.SetActive( !userProtocolState.activeSelf ) ;
    }

    public void ReadUserProtocol() {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        userProtocol.SetActive(true);
    }
    public void CloseUserProtocol() {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        userProtocol.SetActive(false);
    }

}
