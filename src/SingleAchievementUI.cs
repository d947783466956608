/*
 * One achievement item in the path list. Its status comes from the shared claimed id and the
 * data's IsCompleted flag. It picks the icon, and a notice effect for completed but unclaimed
 * items. A click stores itself in AchievementUI and opens the conditions or reward panel for its
 * status. The items receive drag messages from AchievementUI to hide the notice and show it again
 * 0.5 s after movement ends.
 */
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// 单个成就栏。
/// </summary>
public class SingleAchievementUI : MonoBehaviour
{
    private const string ICON_LOCK = "Icon_Lock";
    private const string ICON_REACH = "Icon_Reach";
    private const string ICON_NOTRECEIVE = "Icon_Reach";
    /// <summary>
    /// Status values used by ClickEvent_ChooseSelf to pick the panel.
    /// </summary>
    private const byte ACHIEVEMENTITEM_STATUS_LOCK = 0;
    private const byte ACHIEVEMENTITEM_STATUS_NOTRECEIVE = 1;
    private const byte ACHIEVEMENTITEM_STATUS_RECEIVE = 2;
    //////////////////////////////////////////////////////////////////////////
    public UILabel Label_ItemText;
    public UISprite Sprite_ItemIcon;
    //////////////////////////////////////////////////////////////////////////
    private AchievementUI mAchievementUI;
    private Achievement mAchievementData;
    private byte mAchievementStatus;
    //////////////////////////////////////////////////////////////////////////

    void Start()
    {
        RegistClickEvent();
    }

    void OnDisable()
    {
        UIEffectController.Instance.HideUINotice(Sprite_ItemIcon.gameObject);
    }

    void OnEnable()
    {
        // Refreshes on every activation. AchievementUI sets the data before activating clones, so
        // it is present here.
        RefreshItemInfo();
    }

    private void RegistClickEvent()
    {
        GetComponent<UIButton>().onClick.Add(new EventDelegate(ClickEvent_ChooseSelf));
    }

    private void ClickEvent_ChooseSelf()
    {
      
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // Must run before the panel calls, because they read AchievementUI's current data.
        mAchievementUI.SetCurrentData(this, mAchievementData);

        switch (mAchievementStatus)
        {
            case ACHIEVEMENTITEM_STATUS_LOCK:
                mAchievementUI.ReSetConditionsUI();
                break;
            case ACHIEVEMENTITEM_STATUS_NOTRECEIVE:
                mAchievementUI.ReSetRewardUI();
                break;
            case ACHIEVEMENTITEM_STATUS_RECEIVE:
                mAchievementUI.ReSetConditionsUI(true);
                break;
            default:
                mAchievementUI.ReSetConditionsUI();
                break;
        }
    }

    /// <summary>
    /// 初始化控件，当没有数据的时候。
    /// </summary>
    private void InitItemInfo()
    {
        if (Label_ItemText != null)
        {
            Label_ItemText.text = string.Empty;
        }
        if (Sprite_ItemIcon != null)
        {
            Sprite_ItemIcon.spriteName = string.Empty;
        }
    }

    /// <summary>
    /// 刷新数据。
    /// </summary>
    public void RefreshItemInfo()
    {
        InitItemInfo();
        Label_ItemText.text = mAchievementData.name;
        UIEffectController.Instance.HideUINotice(Sprite_ItemIcon.gameObject);
        // Claimed achievements are counted by id: every id up to Player.achievementID counts as
        // received. For example, with a claimed id of 3, ids 1-3 are received.
        if (Player.achievementID >= mAchievementData.achievement_id)
        {
            Sprite_ItemIcon.spriteName = ICON_REACH;
            mAchievementStatus = ACHIEVEMENTITEM_STATUS_RECEIVE;
        }
        else if (mAchievementData.IsCompleted)
        {
            Sprite_ItemIcon.spriteName = ICON_REACH;
            mAchievementStatus = ACHIEVEMENTITEM_STATUS_NOTRECEIVE;
            UIEffectController.Instance.ShowUINotice(Sprite_ItemIcon.gameObject,0,-20);
        }
        else
        {
            Sprite_ItemIcon.spriteName = ICON_LOCK;
            mAchievementStatus = ACHIEVEMENTITEM_STATUS_LOCK;
        }
    }

    public void RefreshItemInfo(Achievement vAchievementData)
    {
        mAchievementData = vAchievementData;
        RefreshItemInfo();
    }

    public void RefreshItemInfo(AchievementUI vAchievementUI, Achievement vAchievementData)
    {
        mAchievementUI = vAchievementUI;
        mAchievementData = vAchievementData;
        RefreshItemInfo();
    }

    //////////////////////////////////////////////////////////////////////////
    public Achievement GetSingleAchievementData
    {
        get { return mAchievementData; }
    }
    //////////////////////////////////////////////////////////////////////////

    private void OnPanelDragStart()
    {
        // Cancels a pending delayed show, so a notice scheduled by an earlier drag end cannot
        // reappear mid-drag.
        CancelInvoke("ShowNotice");
        UIEffectController.Instance.HideUINotice(Sprite_ItemIcon.gameObject);
    }

    private void OnPanelDragFinish()
    {
        CancelInvoke("ShowNotice");
        // Restarts the delay, so repeated drag ends give a single show 0.5 s after the last one.
        Invoke("ShowNotice", 0.5f);
    }

    private void ShowNotice()
    {
        // Shown again only for unclaimed items whose icon is on screen.
        if (mAchievementStatus == ACHIEVEMENTITEM_STATUS_NOTRECEIVE && Sprite_ItemIcon.isVisible)
        {
            UIEffectController.Instance.ShowUINotice(Sprite_ItemIcon.gameObject,0,-20);
        }
    }
}
