/*
 * Switches between the draw wheel and a redemption-code panel, and shows the wheel whenever the
 * object is enabled. A non-empty code is sent to the server. A successful answer carries a reward
 * id whose bundle is shown in GetGiftUI, and a failure shows an alert.
 */
using UnityEngine;

public class LucydrawUI : MonoBehaviour
{
	public UIButton inGamebt;
	public UIButton getGiftbt;
	public UIButton lucyDrawbt;

	[SerializeField]LucydrawItem Turntable;
	[SerializeField]GameObject GiftObj;
	public UIInput CodeInput;
	void OnEnable ()
	{
		this.OnShowTurntable ();
	}

	/// <summary>
	/// 进入游戏
	/// </summary>
	public void EnterGame ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		UIController.Instance.ShowMainUI ();
	}
	/// <summary>
	/// 显示转盘
	/// </summary>
	public void OnShowTurntable() {
		// The turntable and the gift panel are always toggled as a pair, so only one is visible.
		NGUITools.SetActive (Turntable.gameObject, true);
		NGUITools.SetActive (GiftObj, false);
	}
	
	public void ShowTurntable ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		OnShowTurntable();
	}

	/// <summary>
	/// 显示领取界面
	/// </summary>
	public void ShowGetGift() {
		DataManager.instance.Play (DataManager.BUTTON_SOUND);

		// Without a network, the code panel stays hidden and a no-network alert opens instead.
		if (!Util.NetAvailable) {
			UIController.Instance.ShowAlertUI ("UI/NotNetworkUI", string.Empty, string.Empty, null);
			return;
		}

		NGUITools.SetActive (Turntable.gameObject, false);
		NGUITools.SetActive (GiftObj, true);
	}
	/// <summary>
	/// 点击领取兑换礼品
	/// </summary>
	public void getCodeGift ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		string inputCode = CodeInput.value;
		// An empty code is ignored without any message.
		if (!string.IsNullOrEmpty (inputCode))
			//兑换礼品
			GameController.Instance.GameNet.invitationcodeCall (OnInvitationcodeCallback, inputCode);
	}

	void OnInvitationcodeCallback (bool succ,int rewardId)
	{
		if (!succ){ 
			UIController.Instance.ShowAlertUI ("UI/Alert_yesUI", string.Empty, "您的兑换码输入错误或者已经过期，小羊找不到你的礼物啦！", null);
			return;
		}
		
		// The bundle is looked up locally by the id the server returned.
		Reward rd = DataManager.instance.getRewartbyID (rewardId);
		
		GameObject obj = UIController.Instance.ShowTopUI ("UI/GetGiftUI");
        GetGiftUI goUI = obj.GetComponent<GetGiftUI>();
        goUI.Gift = rd.Fix;
        // After the claim, OngetReward refreshes the top bar's counts.
        goUI.ckFun = OngetReward;
	}

	private void OngetReward ()
	{
		if (MainTop.Instance != null) {
			MainTop.Instance.UpdateData ();
		}
	}

	/// <summary>
	/// 取消兑换礼品
	/// </summary>
	public void CancelGetCodeGift ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		OnShowTurntable ();
	}

	void ReSetCodeInput() {
		CodeInput.value=string.Empty;
	}
}
