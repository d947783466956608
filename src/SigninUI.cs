/*
 * Shows a 28-day monthly sign-in calendar and the cumulative milestones at 7, 14, 21 and 28 days.
 * Awake maps monthtable's children to dayItems. Init takes the server result, sets the labels and
 * rebuilds both views; during this, SetData finds today's unclaimed reward, the rewards of missed
 * earlier days and their total tomato cost. The sign button either signs in or closes the screen,
 * and the make-up button pays for the missed days. Each successful reply is passed to DataManager
 * and a gift popup is shown. Its callback then re-runs Init with DataManager's stored result and
 * shows any milestone rewards that were crossed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Altelix.Debuger;

/// <summary>
/// 签到界面
/// </summary>
public class SigninUI : MonoBehaviour
{
    private const int MAX_DAY = 28;
    private const int BASECOUNT = 1000;
    private const int UNITCOUNT = 500;

    public UIButton signinbt, buqianbt;

    public UITable monthtable, leiqiantable;

    public UISlider leiqianslider;

    public UILabel monthlabel, leiqianlabel, bqTomatoLabel;

    private Transform FullT;

    private Reward todayReward;

    private Dictionary<int, Transform> dayItems = new Dictionary<int, Transform>();

    /// <summary>
    /// Total make-up cost in tomatoes, summed by SetData from the replenish_sign value of each
    /// missed day.
    /// </summary>
    private int bqxh = 0;

    private List<Fixed> unsignRewards = new List<Fixed>();
    private List<Fixed> totalRewards = new List<Fixed>();

    /// <summary>
    /// Kept so that SetData can look up each day's state.
    /// </summary>
    private rqback_Signin_result result;

    void Awake()
    {
        for (int i = 0; i < MAX_DAY; i++)
        {
            // Children are found by the names "1" to "28", and each is keyed by day minus one.
            Transform t = monthtable.transform.FindChild("" + (i + 1));//item_month
            t.FindChild("month").GetComponent<UILabel>().text = "" + (i + 1);
            dayItems[i] = t;
        }
        FullT = monthtable.transform.FindChild("full");

        // Before Init runs, todayReward is null, so the button starts as close.
        SetSigninbt();

        // Records today's short date string as the last sign time each time this screen wakes.
        DataManager.instance.lastSignTime = System.DateTime.Now.ToShortDateString();

    }

    /// <summary>
    /// 初始化显示数据
    /// </summary>
    /// <param name="result"></param>
    public void Init(rqback_Signin_result result)
    {
        this.result = result;
        leiqianlabel.text = string.Format("累计签到 [00ff00]{0}[-] 天", result.signin.SumDay);
        monthlabel.text = string.Format("{0} 月", result.signin.Month);
        SetData();
        SetTotleSignin();
        // Set after SetData, because SetData recomputes bqxh.
        bqTomatoLabel.text = "X" + bqxh;
    }

    private void SetData()
    {
        bqxh = 0;
        todayReward = null;
        unsignRewards.Clear();

        Transform Item;
        UISprite icon;
        UILabel label;
        int rewardNum = 0;
        int today = System.DateTime.Now.Day;
        for (int i = 0; i < MAX_DAY; i++)
        {
            Item = dayItems[i];
            icon = Item.FindChild("icon").GetComponent<UISprite>();
            label = Item.FindChild("Label").GetComponent<UILabel>();
            
            int state = DataManager.instance.getDay(result, i);

            GameObject gouObj = Item.FindChild("sign").gameObject;
            // A state above 0 means the day is signed and shows the check mark. The day stays
            // white if it is signed or is today, and turns black otherwise.
            gouObj.SetActive(state > 0);
            SetGray(Item, state > 0 || today == i + 1 ? Color.white : Color.black);
            SigninData sd = DataManager.instance.getSigninData(1, i + 1);
            Reward rd = DataManager.instance.getRewartbyID(sd.reward_id);

            string iconStr;
            getReward(rd.Fix, out iconStr, out rewardNum);
            icon.spriteName = iconStr;
            label.text = rewardNum > 0 ? "" + rewardNum : "";
            
            // An unsigned today becomes todayReward, and unsigned earlier days become make-up
            // entries. On days 29 to 31 of a month, no entry matches today, so todayReward stays
            // null and the button closes the screen.
            if (state <= 0)
            {
                if (today == i + 1) todayReward = rd;
                if (i + 1 < today)
                {
                    unsignRewards.Add(rd.Fix);
                    bqxh += sd.replenish_sign;
                }
            }
        }
        SetSigninbt();
        SetBuqianbt();
    }

    //累积签到显示

    private void SetTotleSignin()
    {
        int signinNum = DataManager.instance.signinNum;
        // i takes the values 7, 14, 21 and 28, matching the children "7day" to "28day". Each
        // milestone is marked and turned white once signinNum reaches it.
        for (int i = 7; i < 29; i += 7)
        {
            Transform t = leiqiantable.transform.FindChild("" + i + "day");
            UISprite icon = t.FindChild("reward").GetComponent<UISprite>();
            UILabel numLabel = t.FindChild("num").GetComponent<UILabel>();
            SigninData sd = DataManager.instance.getSigninData(0, i);
            Reward rd = DataManager.instance.getRewartbyID(sd.reward_id);
            string iconStr;
            int iconnum;
            getReward(rd.Fix, out iconStr, out iconnum);
            icon.spriteName = iconStr;
            numLabel.text = iconnum > 0 ? "" + iconnum : "";
            t.FindChild("sign").gameObject.SetActive(signinNum >= i);
            SetGray(t, signinNum >= i ? Color.white : Color.black);
        }
        // Fills in proportion to the 28 days; for example, 14 signed days give 0.5.
        leiqianslider.value = signinNum * 1f / MAX_DAY;
    }

    private void SetGray(Transform t, Color color)
    {
        foreach (UISprite s in t.GetComponentsInChildren<UISprite>())
        {
            s.color = color;
        }
    }

    /// <summary>
    /// 按今天日期判断按钮类型
    /// </summary>
    private void SetSigninbt()
    {
        signinbt.onClick.Clear();

        if (todayReward != null)
        {
            signinbt.GetComponentInChildren<UILabel>().text = "签到";
            signinbt.onClick.Add(new EventDelegate(todaySignin_click));
        }
        else
        {
            signinbt.GetComponentInChildren<UILabel>().text = "关闭";
            signinbt.onClick.Add(new EventDelegate(signinclose));
        }
    }

    private void SetBuqianbt()
    {
        int unsignDays = DataManager.instance.unsigninNum;
        buqianbt.gameObject.SetActive(unsignDays>0);
        if (unsignDays > 0)
        {
            buqianbt.GetComponentInChildren<UILabel>().text = string.Format("补签{0}天", unsignDays);
        }
    }

    /// <summary>
    /// A lone pumpkin or tomato amount shows its own icon and count. Any mix of rewards, or more
    /// than one prop, shows the bag icon with a count of 1. A single prop alone shows its item_icon
    /// and num. For example, pumpkin 100 with tomato 50 gives "dj_baodai" and 1. No reward leaves
    /// the icon empty and num at 0, so the label is blank.
    /// </summary>
    private void getReward(Fixed f, out string iconStr, out int num)
    {
        iconStr = string.Empty;
        num = 0;
        if (f.pumpkin > 0)
        {
            iconStr = "dj_pumpkin";
            num = f.pumpkin;
        }
        if (f.tomato > 0)
        {
            if (num > 0)
            {
                iconStr = "dj_baodai";
                num = 1;
            }
            else
            {
                iconStr = "dj_tomato";
                num = f.tomato;
            }
        }
        if (f.prop != null && f.prop.Length > 0)
        {
            if (num > 0)
            {
                iconStr = "dj_baodai";
                num = 1;
            }
            else
            {
                if (f.prop.Length > 1)
                {
                    iconStr = "dj_baodai";
                    num = 1;
                }
                else
                {
                    Item_Prop item = f.prop[0];

                    iconStr = DataManager.instance.getPropbyID(item.id).item_icon;
                    num = item.num;
                }
            }
        }
    }

    public void todaySignin_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        GameController.Instance.GameNet.signinCall(OnSigninCall, 0);
    }
    void OnSigninCall(bool succ, rqback_Signin rqback)
    {
        if (succ)
        {
            //结果：领取今天和补签前以为天数的奖励
            totalRewards = getTotleRewards(DataManager.instance.signinNum, DataManager.instance.signinNum + 1);
            DataManager.instance.OnSigninCall(succ, rqback);
            GameObject go = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI getgift = go.GetComponent<GetGiftUI>();
            getgift.Gift = todayReward.Fix;
            // ckFun is set to OnTodayReward, which rebuilds the view and shows any milestone
            // rewards.
            getgift.ckFun = OnTodayReward;
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesnoUI", "提示", "签到失败，是否退出签到界面？", OnSigninFail);
        }
    }

    void OnSigninFail(bool quit)
    {
        if (quit)
        {
            UIController.Instance.ShowMainUI();
        }
    }

    void OnTodayReward()
    {
        Init(DataManager.instance.rqbackSignin.result);
        if (totalRewards.Count > 0)
        {
            //显示总奖励
            GameObject go = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI getgift = go.GetComponent<GetGiftUI>();
            getgift.Gifts = totalRewards;
        }
        totalRewards.Clear();
    }

    public void buqian_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // Checked against the tomatoes held locally; on success, bqxh is deducted locally as well.
        if (Player.tomato < bqxh)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "番茄不足!", null);
            return;
        }
        GameController.Instance.GameNet.signamendedCall(OnSignamendedCall);
    }
    void OnSignamendedCall(bool succ, rqback_Signin rqback)
    {
        if (succ)
        {
            Player.tomato = Player.tomato - bqxh;
            // Spans from the current count to that count plus the missed days, so one make-up can
            // cross several milestones. For example, 5 signed plus 10 missed reaches 15, crossing
            // 7 and 14.
            totalRewards = getTotleRewards(DataManager.instance.signinNum, DataManager.instance.signinNum + DataManager.instance.unsigninNum);
            DataManager.instance.OnSigninCall(succ, rqback);
            GameObject go = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI getgift = go.GetComponent<GetGiftUI>();
            // This popup lists the missed days' rewards gathered by SetData; milestone rewards
            // follow in OnSignamendedReward.
            getgift.Gifts = unsignRewards;
            getgift.ckFun = OnSignamendedReward;
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "补签失败!", null);
        }
    }

    void OnSignamendedReward()
    {
        Init(DataManager.instance.rqbackSignin.result);
        if (totalRewards.Count > 0)
        {
            //显示总奖励
            GameObject go = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI getgift = go.GetComponent<GetGiftUI>();
            getgift.Gifts = totalRewards;
        }
    }

    /// <summary>
    /// Milestone day d is included when last &lt; d &lt;= cur. For example, last 6 and cur 7 gives
    /// day 7 only, while last 7 and cur 8 gives none.
    /// </summary>
    List<Fixed> getTotleRewards(int last, int cur)
    {
        List<Fixed> list = new List<Fixed>();
        for (int i = 0; i < 4; i++)
        {
            int day = (i + 1) * 7;
            if (last < day && cur >= day)
            {
                SigninData sd = DataManager.instance.getSigninData(0, day);

                Reward rd = DataManager.instance.getRewartbyID(sd.reward_id);

                list.Add(rd.Fix);
            }
        }
        return list;
    }

    public void signinclose()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowMainUI();
    }
}
