/*
 * Fills the shop grid with either the prop list or the treasure list. On enable, it fetches the
 * shop lists from DataManager and syncs the toggles' start states. ShowProps and ShowPrecious each
 * filter both lists and then show one of them, while the tab handlers only switch which
 * already-filtered list is shown. PanelGrid calls itemAction for each entry, which names the row
 * by a running index and passes the prop, FriendId and Operate to its PropItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具界面
/// </summary>
public class ShopUI : MonoBehaviour
{
    public UIButton back;

    public UIToggle propToggle;
    public UIToggle preciousToggle;

    public UIGrid grid;

    private Dictionary<shopType, List<Prop>> alldataList;

    public PanelGrid panelGrid;
    public UIPanelCamackTable ItemsTable;

    //用户所有道具列表
    private player_prop[] playerProp;
    //获得服务器所有宝物
    private List<Prop> Prop_datalist;
    private List<Prop> Precious_datalist;
    
    //是否为赠送道具
    public int Operate = 0;

    int index = 0;


    public bool IsShowProps = true;

    public int FriendId = -1;


    void Awake()
    {
        // Set in Awake so the grid has its row callback before any refresh.
        panelGrid.itemAction = itemAction;
    }

    void OnEnable()
    {
        alldataList = DataManager.instance.getShoplist();
        OnTogValueChange();
    }
    
    public void OnPropTogClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        OnShowProps();
    }

    public void OnPreciousTogClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);

        OnShowPrecious();
    }
    /// <summary>
    /// 显示道具
    /// </summary>
    public void ShowProps()
    {
        // The lists are filtered in place through RemoveAt.
        Prop_datalist = alldataList[shopType.propp];
        FilterData(Prop_datalist);
        Precious_datalist = alldataList[shopType.treasure];
        FilterData(Precious_datalist);

        OnShowProps();
    }
    void OnShowProps()
    {
        IsShowProps = true;
        propToggle.value = true;
        // The index is reset so that rows are named from prop_0 on each refresh.
        index = 0;
        // Copied into a List<object> because that is what panelGrid.list is given.
        List<object> affDatalist = new List<object>();
        if (Prop_datalist != null)
        {
            foreach (var data in Prop_datalist)
            {
                affDatalist.Add(data);
            }
        }
        panelGrid.list = affDatalist;
        panelGrid.RefeshGrid();
    }
    /// <summary>
    /// 显示宝物
    /// </summary>
    public void ShowPrecious()
    {
        Prop_datalist = alldataList[shopType.propp];
        FilterData(Prop_datalist);
        Precious_datalist = alldataList[shopType.treasure];
        FilterData(Precious_datalist);

        OnShowPrecious();
    }
    void OnShowPrecious()
    {
        IsShowProps = false;
        preciousToggle.value = true;
        index = 0;
        List<object> affDatalist = new List<object>();
        if (Precious_datalist != null)
        {
            foreach (var data in Precious_datalist)
            {
                affDatalist.Add(data);
            }
        }
        panelGrid.list = affDatalist;
        panelGrid.RefeshGrid();
    }

    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    public void OnTogValueChange()
    {
        // Makes each toggle's start state follow the tab last shown.
        propToggle.startsActive = IsShowProps;
        preciousToggle.startsActive = !IsShowProps;
    }

    /// <summary>
    /// 剔除已有道具和不可赠送道具
    /// </summary>
    /// <param name="list"></param>
    private void FilterData(List<Prop> list)
    {
        // A null player array is replaced by a single null entry, which owns nothing: against it
        // only the level check below applies.
        player_prop[] propArr = Player.props;
        if (propArr == null)
        {
            propArr = new player_prop[1];
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Only items with a level above 0 are compared with owned props. An item is removed
            // when an owned prop has a different id sharing its first three digits; for example,
            // owned 10102 removes item 10103. An item with a level above 1 is removed at the first
            // owned entry that does not match that way. With at least one entry, including the
            // single null entry used when the player has none, such an item is therefore always
            // removed.
            if (list[i].level > 0)
            {
                foreach (player_prop prop in propArr)
                {
                    if (prop != null && prop.id != list[i].item_id && prop.id.ToString().Substring(0, 3) == list[i].item_id.ToString().Substring(0, 3))
                    {
                        // The item is gone: the owned props left are not compared with the one before it.
                        list.RemoveAt(i);
                        i--;
                        break;
                    }
                    else if (list[i].level > 1)
                    {
                        list.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            // After removing index 0, i is -1; continue lets the loop's increment bring it back to
            // 0.
            if (i < 0)
            {
                continue;
            }
            //剔除不可赠送道具
            if (Operate > 0 && list[i].is_handsel != 1)
            {
                // Under the give operation, a non-giftable item is still kept while
                // freePropFriends is null or has fewer than 10 entries. Otherwise, any positive
                // Operate removes it.
                if (Operate == PropOperate.give && (Player.freePropFriends == null || Player.freePropFriends.Length < 10))
                {
                    continue;
                }
                list.RemoveAt(i);
                i--;
                // Removing the first item goes on with the next one too.
                if (i < 0)
                {
                    continue;
                }
            }
        }
    }

    void itemAction(Transform t, object shopItem)
    {
        Prop prop = (Prop)shopItem;
        t.name = "prop_" + index;
        PropItem item = t.GetComponent<PropItem>();
        item.SetData(prop, FriendId, Operate);
        index ++;
    }

    public void shopbackbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // A positive Operate returns to FriendUI. Otherwise, the death flow runs when
        // SenceDataManager exists, and the main UI opens when it does not.
        if (Operate > 0)
        {
            UIController.Instance.ShowSecendUI("UI/FriendUI", true);
        }
        else
        {
            if (SenceDataManager.instance != null)
            {
                gameGeneral.instance.deadAction();
            }
            else
            {
                UIController.Instance.ShowMainUI();
            }
        }
    }
}
