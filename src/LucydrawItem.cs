/*
 * Runs a lucky-draw wheel of eight slots. SetReward fills the slots from the type-1 reward list.
 * TurnAround charges for a spin, draws a random reward and rotates the wheel to the matching slot,
 * and showReward opens GetGiftUI with that reward when the rotation ends. canGo, the mask and a
 * disabled MainTop block further spins and top-bar shop clicks until reset runs five seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;
using Junfine.Debuger;

public class LucydrawItem :MonoBehaviour
{
	public UIButton inGame;
	public Transform goBt;//免费领取 按钮

	public UILabel goPrice;//免费领取 价格
	public UILabel myCoin;

	public GameObject turntablePanel;

	private TweenRotation tweenRotation;

	List<Reward> rewards;
	[SerializeField]GameObject mask;
	Reward rd;

	[SerializeField]Transform[] items = new Transform[8];
	void Awake ()
	{
		tweenRotation=turntablePanel.GetComponent<TweenRotation> ();
		SetReward();
		
		SetData ();
	}

	void SetData ()
	{
		// When no free spins remain the price reads 500, matching the pumpkin cost charged in
		// TurnAround.
		goPrice.text = Player.freeRewardTimes < 1 ? "500" : "免费";
		if (MainTop.Instance != null) {
			MainTop.Instance.UpdateData ();
		}
	}

	private bool canGo = true;

	void SetReward ()
	{
		// Slot i shows reward i, so this list needs at least as many entries as items. A pumpkin
		// amount takes precedence over tomatoes, then props, and with several valid props the last
		// one is what the slot shows.
		rewards=DataManager.instance.getRandomRewardbyType (1);
        int len = items.Length;
		for (int i = 0; i < len; i++) {
			Reward rd=rewards[i];
			Transform tr=items[i];
			UILabel lbTxt=tr.GetComponentInChildren<UILabel> ();
			UISprite sprite=tr.GetComponentInChildren<UISprite>();
			if (rd.Fix.pumpkin>0){
				sprite.spriteName="dj_pumpkin";
				lbTxt.text="X"+rd.Fix.pumpkin;
			} else if (rd.Fix.tomato>0){
				sprite.spriteName="dj_tomato";
				lbTxt.text="X"+rd.Fix.tomato;
			}else{
                Item_Prop[] list = rd.Fix.prop;
                if (list == null) {
                    // A slot with no prop data keeps its placeholder; the later slots are filled.
                    continue;
                }
                foreach (Item_Prop pro in list) {
                    if (pro.id <= 0) {
                        continue;
                    }
					var item=DataManager.instance.getPropbyID(pro.id);
					sprite.spriteName=item.item_icon;
					lbTxt.text="X"+pro.num;
				}
			}
		}
	}

	public void OngoBtnClick ()
	{
		if (!canGo)
			return;
		DataManager.instance.Play (DataManager.BUTTON_SOUND);
		TurnAround ();
	}

	void reset()
	{
		MainTop.Instance.enabled = canGo = true;
		mask.SetActive(false);
	}

	void TurnAround ()
	{
		bool canSpin = true;

		if (Player.freeRewardTimes < 1) {
			if (Player.pumpkin < 500) {
				UIController.Instance.ShowAlertUI ("UI/Alert_yesUI", "提示", "南瓜不足!", null);
				canSpin = false;
			} else {
				GameController.Instance.UpdatePumpkin (-500);
			}
		} else {
			Player.freeRewardTimes--;
		}
		// The price label is refreshed even when the spin is refused for lack of pumpkins.
		SetData ();
		if (!canSpin)
			return;
		MainTop.Instance.enabled = canGo = false;
		mask.SetActive(true);
		// reset unlocks after a fixed five seconds, independent of when the tween finishes.
		Invoke("reset",5f);

		rd = DataManager.instance.getRandomReward (1);
        Debuger.Log("reward_id=" + rd.reward_id);
		// Each slot spans 45 degrees, and getIndex counts positions from the end of the list.
		int degree = getIndex (rd.reward_id) * 45;

		tweenRotation = turntablePanel.GetComponent<TweenRotation> ();
		tweenRotation.ResetToBeginning ();
		tweenRotation.enabled = true;
		// With eight rewards and the draw at list position 2, getIndex gives 6, degree is 270 and
		// the wheel turns to -2070, which is five full turns plus 270.
		tweenRotation.to = new Vector3 (0f, 0f, -1800 - degree);
		tweenRotation.SetOnFinished (showReward);
		
		tweenRotation.PlayForward ();
	}

	private void showReward ()
	{
        if (rd == null) {
            return;
        }
		GameObject obj=UIController.Instance.ShowTopUI ("UI/GetGiftUI");
		GetGiftUI goUI=obj.GetComponent<GetGiftUI>();

		goUI.Gift=rd.Fix;
		// SetData refreshes the price label and the top bar once the reward is claimed.
		goUI.ckFun=SetData;
	}

	int getIndex (int id)
	{
		int len = rewards.Count;
		for (int i = 0; i < len; i++) {
			if (rewards[i].reward_id==id)
				return (len-i);
		}
		// A reward id not in the list yields 0, so the wheel stops after exactly five full turns.
		return 0;
	}
}
