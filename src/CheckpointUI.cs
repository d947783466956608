/*
 * Shows the normal checkpoints in a PanelGrid and lets the player select an unlocked one or buy a
 * locked one with pumpkins. Awake copies the checkpoint data into an object list for the grid, and
 * Start binds ItemAction as the per-item callback and builds the grid. Each click goes to
 * changeBt_Click with the checkpoint bound as a delegate parameter. Any change to the player's
 * checkpoints rebuilds the grid a tenth of a second later, so every item redraws from the new
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///  选关卡
/// </summary>
public class CheckpointUI : MonoBehaviour
{
    /// <summary>
    ///  游戏中
    /// </summary>
    public UIButton inGamebt;
    /// <summary>
    /// 返回主页
    /// </summary>
    public UIButton backbt;

    public PanelGrid panelGrid;

    List<object> list;
    List<CheckPoint> checkPointData;

    void Awake()
    {
        checkPointData = new List<CheckPoint>();
        // The list created on the line above is replaced by the one this call returns.
        checkPointData = DataManager.instance.getNomarlCheck();
        list = new List<object>();

        foreach (object o in checkPointData)
            list.Add(o);
    }
    void Start()
    {
        IniGrid();
    }

    void IniGrid()
    {
        panelGrid.list = list;
        panelGrid.itemAction = ItemAction;
        panelGrid.RefeshGrid();
    }

    void ItemAction(Transform t, object checkpoint)
    {
        CheckPoint p = (CheckPoint)checkpoint;
        CheckPointItem item = t.GetComponent<CheckPointItem>();
        item.nameLabel.text = p.name;
        item.mes.text = p.desc;
        item.checkpoint_Sprite.spriteName = p.map_icon;
        item.costObj.SetActive(false);
        item.trigger.enabled = true;
        item.lockSprite.enabled = false;
        item.selectMask.enabled = true;
        // Every visible field and the click handler are reset before branching, so nothing set for
        // a different checkpoint or state remains on the item.
        EventDelegate eventdelegate = new EventDelegate(this, "changeBt_Click");
        item.trigger.onClick.Clear();
        item.trigger.onClick.Add(eventdelegate);
        item.stars.hideInactive = false;
        List<Transform> ltf = item.stars.GetChildList();
        foreach (Transform ltft in ltf)
        {
            ltft.gameObject.SetActive(true);
        }
        // All stars are shown first, then the first two are hidden for one named map and the first
        // one for the other, so those maps show fewer stars.
        switch (p.name)
        {
            case "农场":
                for (int i = 0; i < 2; i++)
                    ltf[i].gameObject.SetActive(false);
                break;
            case "公路":
                for (int i = 0; i < 1; i++)
                    ltf[i].gameObject.SetActive(false);
                break;
            default:
                break;
        }
        // The current checkpoint gets the selected sprite and no click handler, so tapping it does
        // nothing.
        if (Player.currentCheckPoint == p.map_id)
        {
            item.checkpoint_Sprite.spriteName = p.map_icon + "_select";
            item.trigger.onClick.Clear();
            item.selectMask.enabled = false;
        }
        else
        {
            if (Util.IsClockCheckPoint(p.map_id))
            {
                eventdelegate.parameters[0] = new EventDelegate.Parameter(p);
                eventdelegate.parameters[1] = new EventDelegate.Parameter(true);
            }
            else
            {
                item.costObj.SetActive(true);
                item.cost.text = p.Unlock_need.pumpkin.ToString();
                item.lockSprite.enabled = true;
                eventdelegate.parameters[0] = new EventDelegate.Parameter(p);
                eventdelegate.parameters[1] = new EventDelegate.Parameter(false);
                eventdelegate.parameters[2] = new EventDelegate.Parameter(item.trigger.transform);
            }
        }
    }

    void changeBt_Click(CheckPoint checkPoint, bool isClock, Transform t = null)
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (!isClock)
        {
            // Example: a cost of 30 with 20 pumpkins shows the shortage alert and changes nothing.
            if (checkPoint.Unlock_need.pumpkin > Player.pumpkin)
            {
                UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "南瓜不足!", null);
            }
            else
            {
                UIEffectController.Instance.ShowButtonEffect(t);
                Player.pumpkin -= checkPoint.Unlock_need.pumpkin;
                // The map id is appended to the comma-separated owned list, so "1,2" becomes
                // "1,2,5" when map 5 is bought.
                Player.havedCheckPoints = string.Format("{0},{1}", Player.havedCheckPoints, checkPoint.map_id);
                Invoke("IniGrid", 0.1f);
                MainTop.Instance.UpdateData();
            }
        }
        else
        {
            Player.currentCheckPoint = checkPoint.map_id;
            Invoke("IniGrid", 0.1f);
        }

    }

    /// <summary>
    /// 游戏中
    /// </summary>
    public void checkpoint_inGamebt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowSecendUI("UI/fightPropUI", true);
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void checkpoint_backbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowMainUI();
    }
}
