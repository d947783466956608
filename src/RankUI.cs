/*
 * Drives a leaderboard panel with three tabs: total, week and active. A tab click sets
 * mCurrentRankType, updates the toggles and asks DataManager to sync that ranking. OnSyncData then
 * reads the cached result from Util for the current tab only, refreshes the player's own row in
 * mine and fills Table_List, whose rows are drawn by RenderSingleTableRank. Each OnEnable resets
 * the panel to the total tab and loads it without waiting for a click.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RankUI : MonoBehaviour
{
	public UIButton Btn_Back;
	public UIToggle Btn_RankTotal;
	public UIToggle Btn_RankWeek;
	public UIToggle Btn_RankActive;
	public UIScrollView ScrollView_List;
	public UIGrid Grid_List;
	public PanelGrid Table_List;
	public UIDragScrollView DragView_List;

	public SingleRankUI mine;
	public GameObject runBtn;

	/// <summary>
	/// The tab whose data the panel shows; OnSyncData discards results for any other type.
	/// </summary>
	private ERankType mCurrentRankType;
	public ERankType GetRankType{get{return this.mCurrentRankType;}}

	void Awake()
	{
		// Binds the (Transform, object) overload below, the same shape fightPropUI assigns to
		// PanelGrid.itemAction; it fills each grid row from one list element.
		this.Table_List.itemAction = RenderSingleTableRank; //显示相关
		this.RegistClickEvent();
	}

	void OnEnable()
	{
		this.InitUIStatus();
	}

	private void InitUIStatus()
	{
		this.mCurrentRankType = ERankType.eTotal;

		// All three toggles are cleared before the total tab is set, so no other tab stays checked
		// from the previous visit.
		this.Btn_RankTotal.value = false;
		this.Btn_RankWeek.value = false;
		this.Btn_RankActive.value = false;
		this.Btn_RankTotal.value = true;

		// Shows the player's stored rank at once; OnSyncData replaces it with the server's
		// currentRank when data exists.
		ResetMine(Player.rank);

		//vi 第一次变更显示内容
		//#. 已经选中的状态无法响应事件
		this.OnSyncData(this.mCurrentRankType);
	}

	/// <summary>
	/// Builds an entry from the Player's own fields with the given rank, so mine is drawn by the
	/// same SingleRankUI code as the list rows.
	/// </summary>
	private void ResetMine(int rank)
	{
		rqback_Rank_result_list mineRank = new rqback_Rank_result_list();
		mineRank.id = Player.ID;
		mineRank.nickName = Player.nickName;
		mineRank.sigleintefral = Player.sigleintefral;
		mineRank.head_img = Player.head_img;
		mineRank.integral = Player.integral;

		mineRank.level = Player.level;
		mineRank.rank = rank;
		
		mine.SetSingleRankListItemInfo(this, mineRank);
	}

	private void RegistClickEvent()
	{
		this.Btn_Back.onClick.Add(new EventDelegate(ClickEvent_Back));
	}

	private void ClickEvent_Back()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		UIController.Instance.ShowMainUI();
	}

	public void ClickEvent_RankTotal()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		// Clicking the tab already shown only plays the sound; no new sync is requested.
		if(this.mCurrentRankType != ERankType.eTotal)
		{
			this.SendRankTypeToServer(ERankType.eTotal);
		}
	}

	public void ClickEvent_RankWeek()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		if(this.mCurrentRankType != ERankType.eWeek)
		{
			this.SendRankTypeToServer(ERankType.eWeek);
		}
	}

	public void ClickEvent_RankActive()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		if(this.mCurrentRankType != ERankType.eActive)
		{
			this.SendRankTypeToServer(ERankType.eActive);
		}
	}

	public void RunBtnClick()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		GameController.Instance.EnterBattle(battleEnum.Contest, 0, null);
	}

	/// <summary>
	/// The type is stored before the sync call so that OnSyncData accepts the reply for this tab.
	/// Example: switching from week to active before the week data arrives makes the late week
	/// reply return early.
	/// </summary>
	private void SendRankTypeToServer(ERankType vType)
	{
		this.mCurrentRankType = vType;

		this.Btn_RankTotal.value = false;
		this.Btn_RankWeek.value = false;
		this.Btn_RankActive.value = false;

		switch(this.mCurrentRankType)
		{
		case ERankType.eTotal:
			this.Btn_RankTotal.value = true;
			DataManager.instance.SyncTotalRankdata(this);
			break;
		case ERankType.eWeek:	//	week rank
			this.Btn_RankWeek.value = true;
			DataManager.instance.SyncWeekRankData(this);
			break;
		case ERankType.eActive: //	active rank
			this.Btn_RankActive.value = true;
			DataManager.instance.SyncActRankData(this);
			break;
		}
	}

	//	use talbe rank
	public void OnSyncData(ERankType vType)
	{
		// The run button appears only on the active tab while DataManager reports contest time;
		// this line runs even for a reply that is then discarded.
		this.runBtn.SetActive(mCurrentRankType == ERankType.eActive && DataManager.instance.IsContestTime);

		if(mCurrentRankType != vType)
		{
			return;
		}

		rqback_Rank_result vRankData = null;
		switch(mCurrentRankType)
		{
		case ERankType.eTotal:
			vRankData = Util.GetAllrankData();
			break;
		case ERankType.eWeek:
			vRankData = Util.GetWeekrankData();
			break;
		case ERankType.eActive:
			vRankData = Util.GetActrankData();
			break;
		}

		// With no cached data, the own row and the list are left as they were.
		if(vRankData != null)
		{
			ResetMine(vRankData.currentRank);

			if(vRankData.list != null)
			{
				// Sorts the array in place by ascending rank, e.g. ranks 3,1,2 become 1,2,3, so
				// row order follows rank rather than the order received.
				Array.Sort(vRankData.list, (rqback_Rank_result_list m1, rqback_Rank_result_list m2) => {
					return m1.rank.CompareTo(m2.rank);
				});
			}
		}

		RefreshUIDatas(vRankData != null && vRankData.list != null ? new ArrayList(vRankData.list) : null);
	}

	//	use ScrollView
	private void RefreshUIDatas(ArrayList vDataList)
	{
		// A null list keeps the grid's previous rows.
		if(null == vDataList)
		{
			return;
		}

		// Copies the elements into the List<object> that Table_List.list takes; RefeshGrid then
		// redraws from it.
		List<object> aDataList = new List<object>();
		foreach(object aData in vDataList)
		{
			aDataList.Add(aData);
		}
		Table_List.list = aDataList;
		this.Table_List.RefeshGrid();
	}

	private void RenderSingleTableRank(Transform t, object o)
	{
		rqback_Rank_result_list aRankInfo = (rqback_Rank_result_list)o;
		SingleRankUI aScript = t.GetComponent<SingleRankUI>();
		aScript.SetSingleRankListItemInfo(this, aRankInfo);
		t.gameObject.SetActive(true);
	}

	//	ScrollView
	private void RenderSingleTableRank(ReferGameObjects vItemObj, int vIndex, object vData)
	{
		// Null entries are skipped, and the item object is left untouched.
		if(null == vData)
		{
			return;
		}

		// Names the row by index, e.g. index 4 gives Rank_4.
		vItemObj.name = string.Format("Rank_{0}", vIndex);

		rqback_Rank_result_list aRankInfo = (rqback_Rank_result_list)vData;
		SingleRankUI aScript = vItemObj.GetComponent<SingleRankUI>();
		aScript.SetSingleRankListItemInfo(this, aRankInfo);
		vItemObj.gameObject.SetActive(true);
	}
}
