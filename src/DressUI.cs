/*
 * Drives the dress-up screen: it shows the player's level stats with upgrade costs, fills two
 * grids with equipment and decoration props, and lets the player select, preview, buy and equip
 * them. Awake caches the prop lists and the top level, and OnEnable refreshes the stats and grids
 * each time the screen opens. Grid cells are bound through itemAction, which records each
 * DressItem in items. Selecting a cell runs SetCurItem, which fills the detail labels, previews
 * the prop on ShaunController and starts a per-second countdown of the remaining hold time. Buying
 * goes through GameController.PayProp, whose callback OnPayProp records and equips the prop.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin_common;

public class DressUI: MonoBehaviour
{
    public UIButton backBt;

    public UILabel levelLabel;
    public UILabel hpLabel;
    public UILabel pumpkinLabel;
    public UILabel scoreLabel;

    public UILabel lvUpMoney;
    public UILabel maxLvMoney;

    public UISlider hpSlider;
    public UISlider pumpkinSlider;
    public UISlider scoreSlider;

    public UILabel hpSlidervalue;
    public UILabel pumpkinSlidervalue;
    public UILabel scoreSlidervalue;

    public GameObject upBtn;
    public UIButton upUIBtn;

    public GameObject maxLvBtn;

    public GameObject buyBtn;
    public UIButton buyUIBtn;
    public UILabel buyBtnLabel;

    public PanelGrid eqGrid;
    public PanelGrid decGrid;

    /// <summary>
    /// Prop lists read once in Awake; IniGrid copies them into the grids on every enable.
    /// </summary>
    private List<Prop> equips = new List<Prop>();
    private List<Prop> decorations = new List<Prop>();

    /// <summary>
    /// DressItem cells bound by itemAction since the last IniGrid; ChangeItem searches it for a
    /// selected cell of the same prop type.
    /// </summary>
    private List<DressItem> items = new List<DressItem>();

    /// <summary>
    /// Stats of the player's current level; its upgrade_cost and super_upgrade_cost are what the
    /// two upgrade buttons charge.
    /// </summary>
    private Level Leveldata;
    private Level nextLeveldata;
    /// <summary>
    /// Highest level, used as the denominator of every stat slider and as the target of the
    /// max-level upgrade.
    /// </summary>
    private Level lastLevel;

    public UILabel HoldTimeLabel;
    public UILabel propNameLabel;
    public UILabel propTimeLabel;
    public UILabel propDesclabel;

    /// <summary>
    /// Cell last passed to SetCurItem; OnBuyBtnClick and OnPayProp act on it.
    /// </summary>
    private DressItem curItem;

    /// <summary>
    /// Remaining hold time in seconds, counted down by OnHold once per second and zeroed by
    /// CancelUpdateHoldtime.
    /// </summary>
    private long holdTime;

    void Awake()
    {
        equips = DataManager.instance.getEquipments();
        decorations = DataManager.instance.getDecorations();
        lastLevel = DataManager.instance.getlastLevel();
        // Both grids share itemAction as their cell callback.
        eqGrid.itemAction = itemAction;
        decGrid.itemAction = itemAction;
    }

    void Start()
    {
        // These lookups replace whatever was assigned in the inspector with the components on the
        // button objects.
        buyUIBtn = buyBtn.GetComponent<UIButton>();
        upUIBtn = upBtn.GetComponent<UIButton>();
    }

    void OnEnable()
    {
        // Stats are refreshed before the grids, so each opening reflects level changes made
        // elsewhere.
        InitPlayer();
        upBtn.GetComponent<UIButton>().IniGuidState();
        IniGrid();
        // With neither an equipment nor a decoration chosen, the character preview is asked to
        // show its default look.
        if (Player.decoration == 0 && Player.equipment == 0)
        {
            ShaunController.Instance.ShowInDressUI();
        }
    }

    void InitPlayer()
    {
        Leveldata = DataManager.instance.getLevelbylevel(Player.level);
        nextLeveldata = DataManager.instance.getLevelbylevel(Player.level+1);
        // At the top level the next-level column reads MAX and both upgrade buttons are hidden;
        // the sliders still compare the current level against the top one.
        if (Player.level == lastLevel.level)
        {
            levelLabel.text = string.Format("LV.{0}", lastLevel.level);

            hpLabel.text = "MAX" ;
            pumpkinLabel.text = "MAX";
            scoreLabel.text = "MAX";
            upBtn.SetActive(false);
            maxLvBtn.SetActive(false);
        }
        else
        {
            levelLabel.text = string.Format("LV.{0}", Leveldata.level);

            hpLabel.text = nextLeveldata.hp.ToString();
            pumpkinLabel.text = string.Format("{0}%",nextLeveldata.pumpkin*100);
            scoreLabel.text = string.Format("{0}%", nextLeveldata.score * 100);
            upBtn.SetActive(true);
            maxLvBtn.SetActive(true);
        }
        // Casting hp to float before dividing keeps the ratio fractional: hp 50 against a top of
        // 200 gives 0.25 rather than 0.
        hpSlider.value = (float)Leveldata.hp / lastLevel.hp;
        hpSlidervalue.text = string.Format("{0}/{1}",Leveldata.hp,lastLevel.hp);

        pumpkinSlider.value = (float)(Leveldata.pumpkin / lastLevel.pumpkin);
        pumpkinSlidervalue.text = string.Format("{0}%/{1}%", Leveldata.pumpkin * 100, lastLevel.pumpkin * 100);

        scoreSlider.value = (float)(Leveldata.score / lastLevel.score);
        scoreSlidervalue.text = string.Format("{0}%/{1}%", Leveldata.score * 100, lastLevel.score * 100);

        // Costs come from the current level's row, so the cost shown is the price of moving to the
        // next level.
        lvUpMoney.text = Leveldata.upgrade_cost.ToString();
        maxLvMoney.text = Leveldata.super_upgrade_cost.ToString();
    }

    void IniGrid()
    {
        // items is emptied first so it lists only the cells bound by this refresh.
        items.Clear();
        List<object> l = new List<object>();
        foreach (var item in equips)
        {
            l.Add(item);
        }
        eqGrid.list = l;
        eqGrid.RefeshGrid();
        l.Clear();
        foreach (var item in decorations)
        {
            l.Add(item);
        }
        decGrid.list = l;
        decGrid.RefeshGrid();
    }

    void itemAction(Transform t,object dressItem)
    {
        // Each cell is initialised from its Prop; a cell already marked selected becomes the
        // current item, which refreshes the detail panel and the preview.
        Prop prop = (Prop)dressItem;
        DressItem selectItem = t.GetComponent<DressItem>();
        selectItem.Init(prop);

        if (selectItem.IsSelected)
        {
            SetCurItem(selectItem);
        }

        items.Add(selectItem);

        // For the prop with item_id 101001 the cell gets guide step 1, and clicking it also
        // updates the buy button's guide state; the Contains check keeps repeated refreshes from
        // adding that handler twice.
        if (prop.item_id.Equals(101001))
        {
            UIEventTrigger e = t.GetComponent<UIEventTrigger>();
            e.guides = new List<int> { 1 };
            e.IniGuidState();
            if (!e.onClick.Contains(new EventDelegate(buyBtn.GetComponent<UIButton>().IniGuidState)))
            {
                e.onClick.Add(new EventDelegate(buyBtn.GetComponent<UIButton>().IniGuidState));
            }
        }
    }

    public void OnUpBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        PlayerLevelUp();
        // When the up button's guide value has moved one step past its first guide step, the grids
        // are rebuilt so the cells' guide states update.
        if (Util.getGuideValue((GuideType)(upUIBtn.guideType)).Equals(upUIBtn.guides[0] + 1))
        {
            IniGrid();
        }
    }

    void PlayerLevelUp()
    {
        // The upgrade is refused with an alert when the player holds fewer pumpkins than the
        // current level's cost.
        if (Player.pumpkin < Leveldata.upgrade_cost)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "南瓜不足!", null);
            return;
        }

        UIEffectController.Instance.ShowUpLvlEffect();
        // The cost is deducted and the stats are copied from nextLeveldata before level is
        // incremented, so InitPlayer then reloads the rows for the new level.
        GameController.Instance.UpdatePumpkin(-Leveldata.upgrade_cost);
        Player.hp = nextLeveldata.hp;
        Player.pumpkinAddition = (float)nextLeveldata.pumpkin;
        Player.integralAddition = (float)nextLeveldata.score;
        Player.level++;
        MainTop.Instance.UpdateData();
        InitPlayer();
    }

    public void OnMaxLvBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // Works like PlayerLevelUp but charges tomatoes at super_upgrade_cost and jumps straight
        // to the top level's stats.
        if (Player.tomato < Leveldata.super_upgrade_cost)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "番茄不足!", null);
            return;
        }

        UIEffectController.Instance.ShowUpLvlEffect();
        GameController.Instance.UpdateTomato(-Leveldata.super_upgrade_cost);
        Player.hp = lastLevel.hp;
        Player.pumpkinAddition = (float)lastLevel.pumpkin;
        Player.integralAddition = (float)lastLevel.score;
        Player.level = lastLevel.level;
        MainTop.Instance.UpdateData();
        InitPlayer();
    }

    void OnItemClick(DressItem item)
    {
        SetCurItem(item);
        // BroadcastMessage sends ResetSelected with the chosen item to this object and its
        // children; DontRequireReceiver stops Unity from logging an error when nothing handles it.
        BroadcastMessage("ResetSelected", item, SendMessageOptions.DontRequireReceiver);
    }

    void SetCurItem(DressItem item)
    {
        curItem = item;
        if (item.IsSelected)
        {
                // Only non-decoration props (PropT not 1) that the player owns get a countdown;
                // anything else clears it.
                if (item.PropT != 1 && item.IsHave)
                {
                    SetHoldTime(item);
                }
                else
                {
                    CancelUpdateHoldtime();
                }
            propNameLabel.text = item.Data.name;
            // hold_time is in seconds and shown as days, so 259200 gives 3; a value of zero or
            // less shows the permanent text instead.
            int s = item.Data.Propertyvalue.hold_time;
            float day = s * 1f / (3600 * 24);
            string str = day > 0 ? (day + "天") : "永久";

            propTimeLabel.text = "使用时间:[00ff00]" + str + "[-]";
            propDesclabel.text = item.Data.desc;
            int pumpkin, tomato, rmb;
            DataManager.instance.getPropPrice(item.Data, out pumpkin, out tomato, out rmb);
            // Buy is shown only for a tomato-priced prop, the one that OnBuyBtnClick pays.
            buyBtn.SetActive(tomato > 0);
            // An owned decoration is labelled as already held; equipment keeps the buy text, since
            // OnBuyBtnClick still lets it be bought again.
            buyBtnLabel.text = item.PropT==1&&item.IsHave?"[ff0000]已持有[-]":"购买";
            // Selecting a prop previews it and, only when it is owned, makes it the player's
            // active equipment or decoration.
            if (item.PropT != 1)
            {
                ShaunController.Instance.ShowEquip(item.Data.item_icon);
                if (item.IsHave)
                {
                    Player.equipment = item.Data.item_id;
                }
            }
            else
            {
                ShaunController.Instance.ShowDecoration(item.Data.item_id);
                if (item.IsHave)
                {
                    Player.decoration = item.Data.item_id;
                }
            }
        }
        else
        {
            CancelUpdateHoldtime();
            propNameLabel.text = string.Empty;
            propTimeLabel.text = string.Empty;
            propDesclabel.text = string.Empty;
            buyBtn.SetActive(false);
            if (item.PropT != 1)
            {
                ShaunController.Instance.ShowEquip(string.Empty);
            }
            else
            {
                ShaunController.Instance.ShowDecoration(0);
            }
        }

    }

    void ChangeItem(DressItem item)
    {
        // Looks for another selected cell with the same PropT but a different item_id; if one is
        // found it replaces the argument, otherwise the passed item itself is selected.
        for (int i = 0; i < items.Count; i++)
        {
            DressItem di = items[i];
            if (di.PropT != item.PropT)
            {
                continue;
            }
            if (di.IsSelected && di.Data.item_id != item.Data.item_id)
            {
                item = di;
                break;
            }
        }
        item.IsSelected = true;
        SetCurItem(item);
    }

    public void OnBuyBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (curItem.Data.Buy.tomato > 0)
        {
            // Payment starts only for tomato-priced props, and an owned decoration is not bought
            // again.
            if (curItem.PropT != 1 || !curItem.IsHave)
            {
                GameController.Instance.PayProp(curItem.Data, new Callback(OnPayProp), 1);
            }
        }
        // The back button's guide state is refreshed when its guide value matches its first guide
        // step.
        if (Util.getGuideValue((GuideType)(backBt.guideType)).Equals(backBt.guides[0]))
        {
            backBt.IniGuidState();
        }
    }

    void OnPayProp()
    {
        UIEffectController.Instance.ShowButtonEffect(buyBtn.transform);
        // After a successful payment the prop is added locally and equipped by type: a nonzero
        // Type.character.equip marks equipment, and anything else a decoration.
        DataManager.instance.AddProp(curItem.Data.item_id, 1);
        if (curItem.Data.Type.character.equip != 0)
        {
            Player.equipment = curItem.Data.item_id;
        }
        else
        {
            Player.decoration = curItem.Data.item_id;
        }
        BroadcastMessage("OnBuy", curItem, SendMessageOptions.DontRequireReceiver);
        // The cell is re-initialised from its data so it reflects the new ownership before
        // SetCurItem redraws the panel and the countdown.
        curItem.Init(curItem.Data);
        SetCurItem(curItem);

        UMengbuy();
    }

    void UMengbuy()
    {
        int pumpkin, tomato, rmb;
        DataManager.instance.getPropPrice(curItem.Data, out pumpkin, out tomato, out rmb);
        // Reports the purchase to Umeng analytics with the prop's tomato price and a quantity of
        // 1.
        Umeng.GA.Buy(curItem.Data.item_id.ToString(), 1, tomato);
    }

    void SetHoldTime(DressItem item)
    {
        // Any running countdown is stopped first, so only one OnHold repeat exists at a time.
        CancelUpdateHoldtime();

        player_prop pp = DataManager.instance.getPlayerPropByID(item.Data.item_id);

        // endtime is parsed as seconds on the same scale as DateTime.Now.Ticks divided by
        // TicksPerSecond, and an unparsable value counts as permanent ownership; a remaining time
        // of 0 or less starts no countdown.
        if (long.TryParse(pp.endtime, out holdTime))
        {
            long localtime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
            holdTime -= localtime;
            if (holdTime > 0)
            {
                // OnHold runs at once and then every second.
                InvokeRepeating("OnHold", 0, 1);
            }
        }
        else
        {
            HoldTimeLabel.text = "永久持有";
        }
    }

    void OnHold()
    {
        // The first call subtracts a second immediately, so 90 remaining seconds first show as 01
        // minutes 29 seconds.
        holdTime--;
        if (holdTime > 0)
        {
            HoldTimeLabel.text = "倒计时:" + toStringTime(holdTime);
        }
        else
        {
            CancelUpdateHoldtime();
        }
    }

    void CancelUpdateHoldtime()
    {
        CancelInvoke("OnHold");
        holdTime = 0;
        HoldTimeLabel.text = string.Empty;
    }

    /// <summary>
    /// Formats seconds as days, two-digit hours, minutes and seconds, leaving out leading units
    /// that are zero: 90061 splits into 1 day, then 3600 s for 01 hours, then 61 s for 01 minutes
    /// and 01 seconds.
    /// </summary>
    string toStringTime(long t)
    {
        string s = string.Empty;
        int r;
        int day = (int)(t / (24 * 3600));
        if (day > 0)
        {
            s += (day + "天");
            t = t - day * 24 * 3600;
        }
        r = (int)(t / 3600);
        if (r > 0)
        {
            if (r < 10)
            {
                s += ("0" + r);
            }
            else
            {
                s += (string.Empty + r);
            }
            t = t - r * 3600;
            s += "小时";
        }
        if (t > 0)
        {
            r = (int)(t / 60);
            if (r < 10)
            {
                s += ("0" + r);
            }
            else
            {
                s += (string.Empty + r);
            }
            s += "分";
            t = t - r * 60;
            if (t > 0)
            {
                if (t < 10)
                {
                    s += ("0" + t);
                }
                else
                {
                    s += (string.Empty + t);
                }
            }
            s += "秒";
        }
        return s;
    }

    public void OnBackBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // Inside a game scene the back button runs the game's deadAction; otherwise it returns to
        // the main UI.
        if (SenceDataManager.instance != null)
        {
            gameGeneral.instance.deadAction();
        }
        else
        {
            UIController.Instance.ShowMainUI();
        }
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
        // Stops the countdown so none keeps ticking while the screen is hidden.
        CancelUpdateHoldtime();
    }
}
