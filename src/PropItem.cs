/*
 * Fills and drives one prop row in a shop-style list. SetData reads a Prop and a mode
 * (upgrade/buy, give or seek help), takes the star level from the last digit of item_id, and
 * chooses the price display and the button text and state. Free ("mianfei") and held VIP props get
 * special button rules. OnBtnClick opens a gift dialog for held VIP props, acts at once for free
 * props, and otherwise pays through GameController.PayProp first, except in seek-help mode.
 * Operation then upgrades, buys, gives or asks for help, and calls SetData again to refresh the
 * row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropItem : ReferGameObjects
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel VipNameLabel;
    public UILabel VipDescLabel;
    public UISprite IconSprite;
    public UITable StarsTable;
    public List<GameObject> Stars = new List<GameObject>();
    public UILabel NumLabel;
    public UILabel BtnLabel;
    public UILabel PriceLabel;
    public UISprite PriceIcon;
    public GameObject IconObject;
    public GameObject BtnObject;
    public GameObject MaxLabel;
    private Prop propData;
    private int propNum;
    private int lvl;
    public UIButton buybt;
    public UILabel title;
    public UILabel propmes;
    public UISprite star;
    public UISprite propico;
    public UILabel price;
    public UISprite pricetype;
    private int operate;

    /// <summary>
    /// Set by SetData when the row is a held VIP prop, which makes the button open the VIP gift
    /// dialog.
    /// </summary>
    bool holdVip;

    int friendId = -1;

    public Prop PropData
    {
        get { return propData; }
    }
    public void SetData(Prop data, int friendId, int operate)
    {
        propData = data;
        this.friendId = friendId;
        this.operate = operate;
        propNum = Player.getPropNumFromID(propData.item_id);
        VipNameLabel.text = VipDescLabel.text = string.Empty;
        NGUITools.SetActive(IconObject, true);

        NameLabel.text = propData.name;
        IconSprite.spriteName = propData.item_icon;
        NumLabel.text = string.Empty;
        string plvl = propData.item_id.ToString();
        // The last digit of item_id is the level. For example, item_id 2003 gives lvl 3, which
        // turns on stars 0 and 1 (i < lvl - 1).
        plvl = plvl.Substring(plvl.Length - 1, 1);
        lvl = int.Parse(plvl);
        for (int i = 0; i < Stars.Count; i++)
        {
            NGUITools.SetActive(Stars[i], i < (lvl - 1));
        }
        StarsTable.Reposition();
        if (!propData.item_icon.Contains("vip"))
        {
            NumLabel.text = propNum > 0 ? propNum.ToString() : string.Empty;
        }
        // In upgrade mode, a row whose lvl equals propData.level shows MaxLabel and returns before
        // price and button text are set.
        if (operate != PropOperate.up)
        {
            NGUITools.SetActive(MaxLabel, false);
            NGUITools.SetActive(BtnObject, true);
        }
        else
        {

            if (lvl == propData.level)
            {
                NGUITools.SetActive(BtnObject, false);
                NGUITools.SetActive(MaxLabel, true);
                return;
            }
            else
            {
                NGUITools.SetActive(MaxLabel, false);
                NGUITools.SetActive(BtnObject, true);
            }
        }

        int pumpkin;
        int tomato;
        int rmb;

        // The first positive price among pumpkin, tomato and rmb is shown; with none, the button
        // is hidden.
        DataManager.instance.getPropPrice(propData, out pumpkin, out tomato, out rmb);
        if (pumpkin > 0)
        {
            NGUITools.SetActive(PriceIcon.gameObject, true);
            PriceIcon.spriteName = "icon_pumpkin";
            PriceLabel.text = string.Empty + pumpkin;
        }
        else if (tomato > 0)
        {
            NGUITools.SetActive(PriceIcon.gameObject, true);
            PriceIcon.spriteName = "icon_tomato";
            PriceLabel.text = string.Empty + tomato;
        }
        else if (rmb > 0)
        {
            NGUITools.SetActive(PriceIcon.gameObject, false);
            PriceLabel.text = "RMB:" + rmb;
        }
        else
        {
            NGUITools.SetActive(BtnObject, false);
        }


        // Props sold for rmb use the store description, formatted by getDescStr.
        DescLabel.text = rmb > 0 ? getDescStr() : propData.desc;


        string btn = string.Empty;
        switch (operate)
        {
            case PropOperate.up:
                // 升级 购买
                btn = lvl < propData.level ? "升级" : "购买";
                break;
            case PropOperate.give:
                btn = "赠送";
                break;
            case PropOperate.seekHelp:
                btn = "求助";
                break;
        }

        Transform tmBtn = BtnObject.transform.FindChild("Button");
        // The button is re-enabled and whitened on every call, because a previous SetData on this
        // row may have greyed it.
        BtnObject.GetComponentsInChildren<BoxCollider>(true)[0].enabled = true;
        UIWidget[] widgets = tmBtn.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget wg in widgets)
        {
            wg.color = Color.white;
        }

        if (data.item_icon.Contains("mianfei"))
        {
            // Free props can be clicked when IsBuyAble allows the item, or in give mode when
            // HasGivedFriend allows this friend; otherwise they are greyed to 0.24.
            bool canClick = operate != PropOperate.give ? DataManager.instance.IsBuyAble(data.item_id) : DataManager.instance.HasGivedFriend(friendId);


            tmBtn = BtnObject.transform.FindChild("Button");
            BtnObject.GetComponentInChildren<BoxCollider>().enabled = canClick;
            widgets = tmBtn.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget wg in widgets)
            {
                wg.color = canClick ? Color.white : new Color(0.24f, 0.24f, 0.24f);
            }


            if (operate == PropOperate.up)
            {
                btn = "领取";
            }
            PriceLabel.text = "免费";
            if (operate == PropOperate.give)
            {
                DescLabel.text = "每日可向好友免费赠送一次活力！";
            }


        }


        // A held VIP prop with a positive day count turns the button into a claim button, enabled
        // only while IsBuyAble allows it.
        int days = data.Propertyvalue.vip.Day;
        if (days > 0)
        {
            if (propNum > 0)
            {
                bool canReceive = DataManager.instance.IsBuyAble(data.item_id);


                tmBtn = BtnObject.transform.FindChild("Button");
                BtnObject.GetComponentInChildren<BoxCollider>().enabled = canReceive;
                widgets = tmBtn.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget wg in widgets)
                {
                    wg.color = canReceive ? Color.white : new Color(0.24f, 0.24f, 0.24f);
                }


                btn = "领取";
                holdVip = true;

            }
            else
            {
                holdVip = false;
            }
        }
        else
        {
            holdVip = false;
        }

        BtnLabel.text = btn;
    }

    /// <summary>
    /// Formats the store description with the tomato amount, adding the total for time-limited VIP
    /// props. Example: 10 tomato over 30 days fills {0} with 10 and {1} with 300. With no store
    /// entry, the prop's own desc is used.
    /// </summary>
    string getDescStr()
    {
        string desc = propData.desc;
        StoreProp store = DataManager.instance.getStoreProp(propData.item_id);
        if (store != null)
        {
            int days = propData.Propertyvalue.vip.Day;
            if (days > 0)
            {
                desc = string.Format(store.desc, store.tomato, store.tomato * days);
            }
            else
            {
                desc = string.Format(store.desc, store.tomato);
            }
        }
        return desc;
    }

    public void OnBtnClick()
    {

        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (holdVip)
        {
            GameObject obj = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI uiget = obj.GetComponent<GetGiftUI>();
            Fixed gift = new Fixed();
            gift.pumpkin = propData.Propertyvalue.vip.pumpkin;
            gift.tomato = propData.Propertyvalue.vip.tomato;
            uiget.Gift = gift;
            uiget.ckFun = OnGetVipGift;
        }
        else if (propData.item_icon.Contains("mianfei"))
        {
            Operation();
        }
        else
        {
            // Seek-help sends the request without payment; other modes run Operation only through
            // PayProp's callback, for a quantity of 1.
            if (operate != PropOperate.seekHelp)
            {
                GameController.Instance.PayProp(propData, Operation, 1);
            }
            else
            {
                Operation();
            }

        }
    }

    /// <summary>
    /// Records the free claim and redraws the row so the claim button greys out.
    /// </summary>
    void OnGetVipGift()
    {
        DataManager.instance.AddFreeProp(propData.item_id);
        SetData(propData, friendId, operate);
    }

    void Operation()
    {
        switch (operate)
        {
            case PropOperate.up:
                // 升级 购买
                if (lvl < propData.level)
                {
                    up();
                }
                else
                {
                    // At max_num an alert is shown and the method returns without refreshing the
                    // row.
                    if (propNum == propData.max_num)
                    {
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "达到持有上限!");
                        return;
                    }
                    Buy();
                }

                break;
            case PropOperate.give:
                // 赠送               
                GameController.Instance.GameNet.giveCall(OnGiveCall, friendId, propData.item_id);
                break;
            case PropOperate.seekHelp:
                // 求助   
                GameController.Instance.GameNet.seekHelpCall(OnSeekHelpCall, friendId, propData.item_id);
                break;
        }

        // Runs straight away, before the give or seek-help replies arrive; OnGiveCall refreshes
        // the row again on success.
        SetData(propData, friendId, operate);
    }
    private void Buy()
    {
        UIEffectController.Instance.ShowButtonEffect(buybt.transform);
        OnGet();
    }

    /// <summary>
    /// Grants the bought prop locally and refreshes the top bar.
    /// </summary>
    void OnGet()
    {

        string icon = propData.item_icon;
        // A non-VIP rmb prop with a store entry grants only its store tomato and returns, so
        // instant attributes are not applied.
        if (propData.Buy.rmb > 0)
        {
            StoreProp store = DataManager.instance.getStoreProp(propData.item_id);
            if (store != null && !icon.Contains("vip"))
            {
                Player.tomato += store.tomato;
                if (icon.Contains("mianfei"))
                {
                    DataManager.instance.AddFreeProp(propData.item_id);
                }
                MainTop.Instance.UpdateData();
                return;
            }
        }




        // Each positive instant value is added to the matching player stat.
        immediateAttribute immattr = propData.Propertyvalue.instant_attribute;
        bool none = true;
        if (immattr.pumpkin > 0)
        {
            Player.pumpkin += immattr.pumpkin;
            none = false;
        }
        if (immattr.tomato > 0)
        {
            Player.tomato += immattr.tomato;
            none = false;
        }
        if (immattr.manua > 0)
        {
            Player.energy += immattr.manua;
            none = false;
        }
        // A prop with no instant effect is added to the inventory as one item instead.
        if (none)
        {
            DataManager.instance.AddProp(propData.item_id, 1);
        }
        if (icon.Contains("mianfei"))
        {
            DataManager.instance.AddFreeProp(propData.item_id);
        }
        MainTop.Instance.UpdateData();

    }
    /// <summary>
    /// Upgrading moves the held prop to the next level's id, since the level lives in the last
    /// digit of the id.
    /// </summary>
    private void up()
    {
        UIEffectController.Instance.ShowButtonEffect(buybt.transform);

        player_prop[] props = Player.props;
        foreach (player_prop prop in props)
        {
            if (prop.id == propData.item_id)
            {
                // Only the first held prop with this id is changed.
                prop.id++;
                break;
            }
        }
        Player.props = props;
    }

    /// <summary>
    /// A failed give is ignored; success records the friend as given to, greys the row and shows a
    /// confirmation.
    /// </summary>
    void OnGiveCall(bool succ)
    {
        if (succ)
        {
            DataManager.instance.AddFreePropFriend(friendId);
            SetData(propData, friendId, operate);
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "赠送成功!");


        }
    }

    void OnSeekHelpCall(bool succ)
    {
        if (succ)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "求助信息已发送!");
        }
    }

}
