/*
 * Shows a prop list in PGrid and handles its in-game and back buttons. Start loads DataManager's
 * fight list once, binds ItemAction to build each row, and disables scrolling when
 * Player.New_fightUI is 0. The two buttons check for a paused battle in progress and either resume
 * it or move on to a new battle or the checkpoint screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class fightPropUI : MonoBehaviour 
{
	public UIButton inGamebt;//临时：战斗结束回调
	public UIButton backbt;//临时：战斗结束回调
	public PanelGrid PGrid;
	
	private List<Prop> dataList;
	// Use this for initialization
	private void Start () {
		// Start runs once, so re-enabling the panel does not reload the list.
		dataList = new List<Prop>();
		dataList = DataManager.instance.getFightlist();
		PGrid.itemAction = ItemAction;
		List<object> objList = new List<object>();
		foreach (Prop item in dataList) {
			objList.Add(item);
		}
		PGrid.list = objList;
		PGrid.RefeshGrid();
		if(Player.New_fightUI.Equals(0)){//有新手引导则禁用滚动界面
			PGrid.scrollview.enabled = false;
		}else{
			PGrid.scrollview.enabled = true;
		}
	}

	void OnEnable () {
		Util.IniNew();
	}

	private void ItemAction(Transform t, object o){
		Prop _prop = (Prop)o;
		PropItem _propItem = t.GetComponent<PropItem>();
		_propItem.SetData(_prop,-1,PropOperate.up);
		_propItem.buybt.guideType = (int)GuideType.New_fightUI;
		// Only item 183001 gets guide step 0 and, when clicked, calls inGamebt.IniGuidState; every
		// other item gets controllGuide 2.
		if(_prop.item_id.Equals(183001)){
			_propItem.buybt.guides = new List<int>{0};
			_propItem.buybt.IniGuidState();
			_propItem.buybt.onClick.Add(new EventDelegate(inGamebt.IniGuidState));
		}else{
			_propItem.buybt.controllGuide = 2;
		}
	}

	private void buyProp_Click(Prop prop){
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
	}
	
	public void prop_inGamebt_click(){
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		// A zero timeScale with both game singletons present counts as a paused battle: the game
		// UI is shown and PauseGame is called. Otherwise a new Normal battle starts.
		if(Time.timeScale.Equals(0) && GameDataManager.instance!=null && gameGeneral.instance!=null){
			UIController.Instance.ShowGameUI();
			gameGeneral.instance.PauseGame();
		}else{
			GameController.Instance.EnterBattle(battleEnum.Normal, 0, null);
		}
	}
	public void prop_backbt_click(){
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		
		if(Time.timeScale.Equals(0) && GameDataManager.instance!=null && gameGeneral.instance!=null){
			gameGeneral.instance.PauseGame();
		}else{
			UIController.Instance.ShowSecendUI("UI/CheckpointUI", true);
		}
	}
}
