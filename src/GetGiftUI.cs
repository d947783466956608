/*
 * Shows a reward popup that lists one or more Fixed bundles as grid icons and credits them when
 * the player confirms. Either setter stores the bundles and rebuilds the grid through SetFixedes,
 * which turns each bundle into GiftData rows that the grid hands back to ItemAction for display.
 * OnGetBtnClick applies the bundles only if autoGit is set. It then closes the popup, refreshes
 * the top bar and runs the one-shot ckFun callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetGiftUI : MonoBehaviour
{
	public UILabel title;
	public UIButton getbt;
	public PanelGrid panelGrid;
	public UILabel desclabel;

	[HideInInspector]
	public bool autoGit = true;//自动领取

	public delegate void DelegateGetGift ();
	public DelegateGetGift ckFun;
	private List<Fixed> gifts = new List<Fixed>();
	public GameObject efObj;
	public UILabel btnLabel;

	public GameObject closeBtn;

	void Awake ()
	{
		panelGrid.itemAction = ItemAction;
	}
	/// <summary>
	/// 单个物品
	/// </summary>
	/// <value>The Fixed.</value>
	public Fixed Gift {
		set {
			efObj.SetActive (autoGit);
			closeBtn.SetActive (!autoGit);
			gifts.Clear ();
			gifts.Add (value);
			SetFixedes ();
		}
	}

	public List<Fixed> Gifts {
		set {
			efObj.SetActive (autoGit);
			closeBtn.SetActive (!autoGit);
			// The caller's list is stored by reference and is iterated again when the reward is
			// claimed.
			gifts = value;
			SetFixedes ();
		}
	}

	private void SetFixedes ()
	{
		panelGrid.transform.localPosition = Vector3.zero;
		desclabel.text = string.Empty;
		List<object> list = new List<object> ();
		foreach (Fixed fix in gifts) {
			// Each resource becomes its own row with only one nonzero count, which GiftItem relies
			// on to pick the number to show; a bundle with 3 pumpkins and two valid props yields
			// three rows.
			if (fix.pumpkin > 0) {
				list.Add (new GiftData (fix.pumpkin, 0, 0, "dj_pumpkin"));
			}
			if (fix.tomato > 0) {
				list.Add (new GiftData (0, fix.tomato, 0, "dj_tomato"));
			}
			int count = fix.prop != null ? fix.prop.Length : 0;
			if (count > 0) {
				for (int i = 0; i < fix.prop.Length; i++) {
					int propId = fix.prop [i].id;
					if (propId <= 0)
						continue;
					// Rows are added for any positive prop id regardless of num, while getGift
					// only credits props whose num is also positive.
					list.Add (new GiftData (0, 0, fix.prop [i].num, DataManager.instance.getPropbyID (propId).item_icon));
				}
			}
		}

		panelGrid.list = list;

		panelGrid.RefeshGrid ();
		Invoke ("RefeshGrid", 0.001f);
	}

	private void RefeshGrid ()
	{
		panelGrid.scrollview.ResetPosition ();
	}

	private void ItemAction (Transform t, object o)
	{
		GiftItem gi = t.GetComponent<GiftItem> ();
		gi.SetData (o as GiftData);
	}

	public void OnGetBtnClick ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		//领取礼物
		if (autoGit) {
			UIEffectController.Instance.ShowButtonEffect (getbt.transform);
			foreach (Fixed fix in gifts) {
				getGift (fix);
			}
		}

		// The popup is destroyed before ckFun runs, and ckFun is cleared afterwards so it fires at
		// most once per claim.
		UIController.Instance.DestroyUI ("UI/GetGiftUI");

		if (MainTop.Instance != null) {
			MainTop.Instance.UpdateData ();
		}
		if (ckFun != null)
			ckFun ();
		ckFun = null;
	}

	private void getGift (Fixed gift)
	{
		if (gift.pumpkin > 0) { //南瓜
			Player.pumpkin += gift.pumpkin;
		}
		if (gift.tomato > 0) { //番茄
			Player.tomato += gift.tomato;
			Umeng.GA.Bonus (gift.tomato, Umeng.GA.BonusSource.游戏奖励);
		}
		if (gift.prop != null) { //道具
			foreach (Item_Prop prop in gift.prop) {
				if (prop.id > 0 && prop.num > 0)
					OnGetProp (prop.id, prop.num);
			}
		}
	}

	private void OnGetProp (int id, int num)
	{
		Prop prop = DataManager.instance.getPropbyID (id);
		immediateAttribute attr = prop.Propertyvalue.instant_attribute;
		bool isProp = true;
		// Props carrying instant attributes are converted on the spot and scaled by the count:
		// pumpkin 10 with num 3 adds 30, and only a prop with no positive attribute is stored as
		// an inventory item.
		if (attr.pumpkin > 0) {
			Player.pumpkin += attr.pumpkin * num;
			isProp = false;
		}
		if (attr.tomato > 0) {
			Player.tomato += attr.tomato * num;
			isProp = false;
		}
		if (attr.manua > 0) {
			Player.energy += attr.manua * num;
			isProp = false;
		}
		if (isProp) { //使用时立即生效的道具
			DataManager.instance.AddProp (prop.item_id, num);
		}
	}

	/// <summary>
	/// Closing this way credits nothing and never calls ckFun.
	/// </summary>
	public void CloseBtnClick ()
	{
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		UIController.Instance.DestroyUI ("UI/GetGiftUI");
	}
}
