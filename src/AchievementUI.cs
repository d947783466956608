/*
 * Draws the achievement screen as a path: one item per achievement, plus nine route dots between
 * each pair of neighbouring items, and a head marker that steps along the path. ReSetMainUI
 * rebuilds the items and mRouteInfoList, puts the marker at Player.achievementRouteIndex and turns
 * off input colliders. It then starts a loop in which ShowMoveGridToCenter scrolls the grid,
 * ShowMoveHeadObj moves the marker one entry and FinishMoveHeadObj advances the saved index. The
 * loop ends when the next entry's distance is beyond Player.distance, and input colliders come
 * back on at that point. Item clicks pass data in through SetCurrentData before the reward or
 * conditions panel opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// 成就打开界面。
/// </summary>
public class AchievementUI : MonoBehaviour
{
    /// <summary>
    /// Each segment between two achievements is split into this many steps, which gives 9 route
    /// dots between the two items.
    /// </summary>
    private const int SINGLE_ITEMLOAD_NUMBER = 10;
    //////////////////////////////////////////////////////////////////////////
    public GameObject Panel_Main;
    public GameObject Btn_CloseMain;
    public UISprite Sprite_SheepHead;
    public UILabel Label_DistanceValue;
    public GameObject Panel_List;
    public BoxCollider Panel_ListColl;
    public UIScrollView ScrollView_ItemList;
    public UIGrid Grid_ItemList;
    public SingleAchievementUI DragScrolView_SingleItem;
    public UISprite Sprite_Route;
    public GameObject Panel_Conditions;
    public UIButton Btn_CloseConditions;
    public UILabel Label_ConditionTitle;
    public List<UILabel> Label_ConditionList;
    public GameObject areadyObj;
    //////////////////////////////////////////////////////////////////////////
    private SingleAchievementUI mCurrentUI;
    private Achievement mCurrentData;
    private DataManager mDataManager;
    //////////////////////////////////////////////////////////////////////////
    private List<UISprite> mRewardList = new List<UISprite>();
    private List<SingleAchievementUI> mAchievementItemList = new List<SingleAchievementUI>();
    //////////////////////////////////////////////////////////////////////////
    private List<SingleRouteItemInfo> mRouteInfoList = new List<SingleRouteItemInfo>();
    //////////////////////////////////////////////////////////////////////////

    private void ShowMoveGridToCenter()
    {
        // Index of the entry the marker would move to next. If there is none, the grid stays put
        // and only the marker step is tried.
        int achievementState = Player.achievementRouteIndex + 1;
        if (achievementState < 0 || achievementState >= mRouteInfoList.Count)
        {
            StartShowMoveHeadObj();
            return;
        }
        // Walks forward over route dots to the next achievement node, which is the first entry
        // with a null sprite. That node, not the next dot, decides how far the grid scrolls.
        while (achievementState >= 0 && achievementState < mRouteInfoList.Count)
        {
            if (mRouteInfoList[achievementState].sriiSprite == null)
            {
                break;
            }
            achievementState++;
        }
        Vector3 vEndPos = Sprite_SheepHead.transform.localPosition;
        Vector3 vGridVector = ScrollView_ItemList.transform.localPosition;
        Vector3 vGridPosition = Grid_ItemList.transform.localPosition;
        Vector3 vECaculate = mRouteInfoList[achievementState].sriiPosition;

        // Y of the target node as seen in the scroll view's parent, found by adding the node,
        // scroll view and grid offsets.
        float vTemp = vECaculate.y + vGridVector.y + vGridPosition.y;
        if (vTemp < -300f)
        {
            // Moves the grid just enough to bring the node to the -300 edge. For example, vTemp =
            // -450 gives grid y - (-150), so the grid moves up by 150.
            vGridPosition = new Vector3(vGridPosition.x, vGridPosition.y - (vTemp + 300f), vGridPosition.z);
            // When this tween ends, FinishMoveGridObj continues with the marker step.
            TweenPosition.Begin(Grid_ItemList.gameObject, 1f, vGridPosition).SetOnFinished(FinishMoveGridObj);
            // Tells the items (SingleAchievementUI.OnPanelDragStart) to hide their notices while
            // the tween runs, as they do during a manual drag.
            BroadcastMessage("OnPanelDragStart", SendMessageOptions.DontRequireReceiver);
        }
        else if (vTemp > 300f)
        {
            vGridPosition = new Vector3(vGridPosition.x, vGridPosition.y - (vTemp - 300f), vGridPosition.z);
            TweenPosition.Begin(Grid_ItemList.gameObject, 1f, vGridPosition).SetOnFinished(FinishMoveGridObj);
            BroadcastMessage("OnPanelDragStart", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            StartShowMoveHeadObj();
        }
    }

    /// <summary>
    /// Tween callback: after the scroll, it steps the marker and tells the items the movement ended
    /// so their notices can come back.
    /// </summary>
    public void FinishMoveGridObj()
    {
        StartShowMoveHeadObj();
        BroadcastMessage("OnPanelDragFinish", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// If no marker step starts, the animation chain has ended, so colliders turned off in
    /// ReSetMainUI are turned back on here.
    /// </summary>
    private void StartShowMoveHeadObj()
    {
        if (ShowMoveHeadObj())
        {
            return;
        }
        SetBoxColliderStatus(true);
    }

    private bool ShowMoveHeadObj()
    {
        // With no distance travelled the marker never moves.
        if (Player.distance <= 0)
        {
            return false;
        }
        ////////////////////////////////////////////////////////////////
        int achievementState = Player.achievementRouteIndex + 1;
        if (achievementState < 0 || achievementState >= mRouteInfoList.Count)
        {
            return false;
        }
        //////////////////////////////////
        if (mRouteInfoList[achievementState].sriiDistance <= Player.distance)
        {
            TweenPosition.Begin(Sprite_SheepHead.gameObject, 0.5f, mRouteInfoList[achievementState].sriiPosition).SetOnFinished(FinishMoveHeadObj);
            return true;
        }
        return false;
    }

    public void FinishMoveHeadObj()
    {
        // Saves progress in the shared Player state before the next loop step, so a later rebuild
        // places the marker here at once.
        Player.achievementRouteIndex++;
        int achievementState = Player.achievementRouteIndex;
        // Only route dots are recoloured; achievement nodes have no sprite.
        if (mRouteInfoList[achievementState].sriiSprite != null)
        {
            mRouteInfoList[achievementState].sriiSprite.spriteName = "Route_Green";
        }
        // Loops back to scroll and try the next step, which gives one tween per entry.
        ShowMoveGridToCenter();
    }

    /// <summary>
    /// Turns off both the list's drag area and every item's click collider, so the path cannot be
    /// dragged or clicked while the marker animates.
    /// </summary>
    private void SetBoxColliderStatus(bool vStatus)
    {
        Panel_ListColl.enabled = vStatus;
        foreach (SingleAchievementUI item in mAchievementItemList)
        {
            item.GetComponent<BoxCollider>().enabled = vStatus;
        }
    }

    //////////////////////////////////////////////////////////////////////////

    void Start()
    {
        mDataManager = DataManager.instance;
        //////////////////////////////
        RegistClickEvent();
        InitWholeUI();
        ReSetMainUI();
        ////////////////////////////////////////////////////
        ScrollView_ItemList.onDragStarted = new UIScrollView.OnDragNotification(this.OnPanelDragStarted);
        ScrollView_ItemList.onDragFinished = new UIScrollView.OnDragNotification(this.OnPanelDragFinished);
    }

    private void OnPanelDragStarted()
    {
        BroadcastMessage("OnPanelDragStart", SendMessageOptions.DontRequireReceiver);
    }
    private void OnPanelDragFinished()
    {
        BroadcastMessage("OnPanelDragFinish", SendMessageOptions.DontRequireReceiver);
    }

    //////////////////////////////////////////////////////////////////////////

    private void RegistClickEvent()
    {
        Btn_CloseConditions.onClick.Add(new EventDelegate(ClickEvent_CloseConditions));
    }

    public void ClickEvent_CloseMain()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowMainUI();
    }

    /// <summary>
    /// Passed to GetGiftUI as its callback. It records this achievement's id as claimed, and the
    /// item refresh then shows it as received, because Player.achievementID &gt;= its id.
    /// </summary>
    private void ClickEvent_Reward()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (mCurrentUI != null)
        {
            Player.achievementID = mCurrentData.achievement_id;
            mCurrentUI.RefreshItemInfo();
        }
    }

    private void ClickEvent_CloseConditions()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (Panel_Conditions != null)
        {
            Panel_Conditions.SetActive(false);
        }
    }

    //////////////////////////////////////////////////////////////////////////

    private void InitWholeUI()
    {
        InitMain();
        Panel_Main.SetActive(true);
        //////////////////////////////
        Panel_List.SetActive(true);
        //////////////////////////////
        InitCondition();
        Panel_Conditions.SetActive(false);
    }

    /// <summary>
    /// Destroys the items and route dots made by an earlier ReSetMainUI, so a rebuild does not
    /// duplicate them. Node entries have no sprite, so they are skipped.
    /// </summary>
    private void InitMain()
    {
        Label_DistanceValue.text = string.Empty;
        DragScrolView_SingleItem.gameObject.SetActive(false);
        //////////////////////////////
        int vCount = mAchievementItemList.Count;
        for (int i = 0; i < vCount; i++)
        {
            Destroy(mAchievementItemList[i].gameObject);
        }
        mAchievementItemList.Clear();
        //////////////////////////////
        foreach (SingleRouteItemInfo vItem in mRouteInfoList)
        {
            if (vItem.sriiSprite == null)
            {
                continue;
            }
            Destroy(vItem.sriiSprite.gameObject);
        }
        mRouteInfoList.Clear();
    }

    private void InitCondition()
    {
        Label_ConditionTitle.text = string.Empty;
        foreach (UILabel vItem in Label_ConditionList)
        {
            vItem.text = string.Empty;
        }
    }

    //////////////////////////////////////////////////////////////////////////

    private void SetSingleLoad(SingleAchievementUI vObjInit, SingleAchievementUI vObjEnd, bool vIsFirst)
    {
        if (vObjInit == null || vObjEnd == null)
        {
            return;
        }
        Vector3 vInitPosition = vObjInit.transform.localPosition;
        Achievement vInitData = vObjInit.GetSingleAchievementData;
        float vInitDistance = vInitData.completeCondition.total_distance;
        ////////////////////////////////////////////////////////////////
        Vector3 vEndPosition = vObjEnd.transform.localPosition;
        Achievement vEndData = vObjEnd.GetSingleAchievementData;
        float vEndDistance = vEndData.completeCondition.total_distance;
        ////////////////////////////////////////////////////////////////
        mRouteInfoList.Add(new SingleRouteItemInfo(vInitPosition, vInitDistance, null));
        ////////////////////////////////////////////////////////////////
        float vItemInterval = (vEndPosition.x - vInitPosition.x) / SINGLE_ITEMLOAD_NUMBER;
        float vItemInterval_2 = (vEndPosition.y - vInitPosition.y) / SINGLE_ITEMLOAD_NUMBER;
        float vDistanceInterval = (vEndDistance - vInitDistance) / SINGLE_ITEMLOAD_NUMBER;
        ////////////////////////////////////////////////////////////////
        if (vIsFirst)
        {
            Sprite_SheepHead.transform.localPosition = vInitPosition;
        }
        for (int i = 0; i <= SINGLE_ITEMLOAD_NUMBER; i++)
        {
            Vector3 vItemPosition = new Vector3(vInitPosition.x + vItemInterval * i, vInitPosition.y + vItemInterval_2 * i, vInitPosition.z);
            // Steps 0 and 10 are the two items themselves, so no dots are made there. The end item
            // is added as the next segment's start, or after the loop for the last one.
            if (i == 0 || i == SINGLE_ITEMLOAD_NUMBER)
            {
                continue;
            }
            UISprite vItem = GameObject.Instantiate(Sprite_Route) as UISprite;
            vItem.transform.parent = Sprite_Route.transform.parent;
            vItem.transform.localScale = Vector3.one;
            vItem.transform.localPosition = vItemPosition;
            // Count equals the index the new dot will get, so dots at or behind the saved marker
            // index are drawn green on rebuild.
            if (mRouteInfoList.Count <= Player.achievementRouteIndex)
            {
                vItem.spriteName = "Route_Green";
            }
            vItem.gameObject.SetActive(true);
            mRouteInfoList.Add(new SingleRouteItemInfo(vItemPosition,
                vInitDistance + vDistanceInterval * i, vItem));
        }
        Sprite_SheepHead.gameObject.SetActive(true);
    }

    //////////////////////////////////////////////////////////////////////////

    public void ReSetMainUI()
    {
        InitMain();
        //////////////////////////////
        Label_DistanceValue.text = Player.distance + "米";
        if (DragScrolView_SingleItem == null)
        {
            return;
        }
        // Clones the hidden template once per achievement and places it at the achievement's own
        // Position. RefreshItemInfo runs before SetActive, so the item's OnEnable refresh already
        // has its data.
        for (int i = 0; i < mDataManager.getAllAchievement.Length; i++)
        {
            SingleAchievementUI vItem = GameObject.Instantiate(DragScrolView_SingleItem) as SingleAchievementUI;
            vItem.name = string.Format("{0}_{1}", DragScrolView_SingleItem.name, i);
            vItem.transform.parent = DragScrolView_SingleItem.transform.parent;
            vItem.transform.localScale = Vector3.one;
            vItem.transform.localPosition = new Vector3(mDataManager.getAllAchievement[i].Position.x,
                mDataManager.getAllAchievement[i].Position.y, 0f);
            vItem.RefreshItemInfo(this, mDataManager.getAllAchievement[i]);
            vItem.gameObject.SetActive(true);
            mAchievementItemList.Add(vItem);
        }
        bool vIsFirst = true;
        int vCount = mAchievementItemList.Count;
        for (int i = 0; i < vCount - 1; i++)
        {
            // Only the first segment places the marker, at the first item. The saved index
            // repositions it below anyway.
            SetSingleLoad(mAchievementItemList[i], mAchievementItemList[i + 1], vIsFirst);
            vIsFirst = false;
        }
        // Adds the final achievement as the closing node, since the loop only adds segment starts.
        mRouteInfoList.Add(new SingleRouteItemInfo(mAchievementItemList[vCount - 1].transform.localPosition,
            mAchievementItemList[vCount - 1].GetSingleAchievementData.completeCondition.total_distance, null));
        ////////////////////////////////////////////////////////////////
        Sprite_SheepHead.transform.localPosition = mRouteInfoList[Player.achievementRouteIndex].sriiPosition;
        //////////////////////////////
        Panel_Main.SetActive(true);
        //////////////////////////////
        Panel_List.SetActive(true);
        // Input stays off until StartShowMoveHeadObj finds no further step.
        SetBoxColliderStatus(false);
        ShowMoveGridToCenter();
    }

    public void ReSetRewardUI()
    {
        int vCount = mRewardList.Count;
        for (int i = 0; i < vCount; i++)
        {
            Destroy(mRewardList[0].gameObject);
        }
        mRewardList.Clear();
        ////////////////////////////////////////////////////////////////
        Reward vRewardData = mDataManager.getRewartbyID(mCurrentData.reward_id);
        if (vRewardData != null)
        {       
            // Opens the gift popup on the top layer. The reward is only recorded when the popup
            // calls back ClickEvent_Reward.
            GameObject macthUi = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI getGift = macthUi.GetComponent< GetGiftUI >();
            getGift.ckFun = ClickEvent_Reward;
            getGift.Gift = vRewardData.Fix;
        }
    }

    /// <summary>
    /// Skips empty text and out-of-range slots, so conditions beyond the available labels are
    /// dropped.
    /// </summary>
    private void ReSetSingleCondition(int vIndex, string vContent)
    {
        if (string.IsNullOrEmpty(vContent))
        {
            return;
        }
        if (Label_ConditionList == null)
        {
            return;
        }
        if (vIndex < 0 || vIndex >= Label_ConditionList.Count)
        {
            return;
        }
        Label_ConditionList[vIndex].text = vContent;
    }

    public void ReSetConditionsUI(bool isAready = false)
    {
        InitCondition();
        ///////////////////////////
        Label_ConditionTitle.text = mCurrentData.name;
        int vIndex = 0;
        if (mCurrentData.completeCondition.level > 0)
        {
            // vIndex++ is evaluated before the format argument, so slot 0 shows "1.". Each later
            // condition gets the next slot and number the same way.
            ReSetSingleCondition(vIndex++, string.Format("{0}.角色等级达到{1}", vIndex, mCurrentData.completeCondition.level));
        }
        string param = string.Empty;
        for (int i = 0, length = mCurrentData.completeCondition.prop.Length; i < length; i++)
        {
            Achievement_Prop vItem = mCurrentData.completeCondition.prop[i];
            if (vItem.num == 0)
            {
                continue;
            }
            //////////////////////////////////
            int haveNum = vItem.use == 1 ? DataManager.instance.getusePropNumById(vItem.id) : Player.getPropNumFromID(vItem.id);
            // Before the achievement is claimed, shows current progress, such as 2/5. Afterwards
            // it shows the full requirement, such as 5/5.
            int shownNum = (Player.achievementID < mCurrentData.achievement_id) ? haveNum : vItem.num;
            param += string.Format("获得道具{0}{1}/{2} ", mDataManager.getPropbyID(vItem.id).name, shownNum, vItem.num);
        }
        if (!string.IsNullOrEmpty(param))
        {
            // All item requirements share one numbered line, numbered vIndex+1 to match the other
            // lines.
            param = string.Format("{0}.", vIndex + 1) + param;
            ReSetSingleCondition(vIndex++, param);
        }
        int vTotalScore = mCurrentData.completeCondition.total_score;
        if (vTotalScore > 0)
        {
            ReSetSingleCondition(vIndex++, string.Format("{0}.游戏总积分达到{1}", vIndex, vTotalScore));
        }
        int vTotalDistance = mCurrentData.completeCondition.total_distance;
        if (vTotalDistance > 0)
        {
            ReSetSingleCondition(vIndex++, string.Format("{0}.累计距离达到{1}米", vIndex, vTotalDistance));
        }

		// Shows the already-achieved mark only when the item opened the panel in its received
		// state.
		areadyObj.SetActive (isAready);
        ///////////////////////////
        Panel_Conditions.SetActive(true);
    }
    //////////////////////////////////////////////////////////////////////////

    public void SetCurrentData(SingleAchievementUI vSingeUI, Achievement vData)
    {
        mCurrentUI = vSingeUI;
        mCurrentData = vData;
    }
}
