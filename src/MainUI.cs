/*
 * Runs the main menu screen: it plays the menu music, spaces the bottom menu to fit the
 * background, animates the in-game button and fills the score, rank and equipment widgets. Each
 * Check method looks at one kind of pending item (achievements, mail, fragments, upgrades,
 * contest, friends, sign-in) and either queues an Exdata on notices or exclamationmarks or hides
 * that button's badge. showE then drains both queues through UIEffectController. The first round,
 * started from Start, shows badges after two seconds; later rounds, from OnEnable once isChecked
 * is set, show them at once. Server marquee lines rotate through a queue, and button handlers open
 * sub-screens by resource path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Altelix.Debuger;

public class MainUI : MonoBehaviour
{
    public UIEventTrigger inGameTrigger;
    public UISprite inGamebt;
    public UIButton setbt;
    public UIButton friendsbt;
    public UIButton mybt;
    public UIButton backbt;
    public UIButton emailbt;
    public UIButton rankbt;
    public UIButton activitiesbt;
    public UIButton achivementbt;
    public GameObject coinAddbt;
    public GameObject crystalAddbt;
    public UIButton shopbt;
    public UIButton bagbt;
    public UIButton signbt;
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject bottomPanel;
    public UILabel marqueeLabel;
    public Transform roleTopLeft;
    public Transform roleBottomRight;
    public GameObject StarsParent;
    public UILabel FramentNumLabel;
    public UILabel IntergalLabel;
    public UILabel RankLabel;
    public UITable MenuTable;

    public UITexture bgSprite;
    public UISprite eqSprite;

    Queue<Exdata> notices = new Queue<Exdata>();
    Queue<Exdata> exclamationmarks = new Queue<Exdata>();
    string eqIconStr = string.Empty;

    public static MainUI Instance;
    bool isChecked;
    bool eqShow;

    Queue<string> marquee = new Queue<string>();
    /// <summary>
    /// Instance is set when the component object is built, so it refers to the most recently built
    /// MainUI.
    /// </summary>
    public MainUI()
    {
        Instance = this;
    }

    void Awake()
    {
        // Hooking the background's size change means the menu spacing is worked out again whenever
        // bgSprite is resized, not only on enable.
        bgSprite.onChange = new UIWidget.OnDimensionsChanged(ReMenuPositon);
    }

    void OnEnable()
    {
        DataManager.instance.PlayBacksound(DataManager.MAINUI_SOUND, true);

        ReMenuPositon();
        StarsParent.SetActive(this.gameObject.activeSelf);
        // FIRST_CHARGE_STATE defaults to 0, and OnSure2Pay writes 2 once the first-charge gift is
        // handed out; the activity button stays visible only below 2.
        int chargeState = PlayerPrefs.GetInt("FIRST_CHARGE_STATE", 0);
        activitiesbt.gameObject.SetActive(chargeState < 2);
        // The guard stops a second repeating invoke from stacking on re-enable; OnDisable cancels
        // it. Frames start after 1 s and advance every 0.3 s.
        if (!IsInvoking("NextFrame"))
        {
            InvokeRepeating("NextFrame", 1, 0.3f);
        }

        IntergalLabel.text = "本周最佳:" + Player.integral;
        RankLabel.text = "排名:" + Player.rank;
        OnEqSpriteChange();

        // On the first enable isChecked is still false, because Unity runs Start after OnEnable,
        // and Start does the first OnCheck itself.
        if (isChecked)
        {
            OnCheck();
        }

        GameController.Instance.StartHearbeat();

    }

    /// <summary>
    /// An equipment id above 0 shows the equipment frame and caches its icon name; 0 or less clears
    /// the cache and hides the frame. Either way the toggle goes back to the not-showing state.
    /// </summary>
    private void OnEqSpriteChange()
    {
        Debuger.Log("OnEqSpriteChange");
        int equipment = Player.equipment;
        if (equipment > 0)
        {
            eqSprite.transform.parent.gameObject.SetActive(true);
            Prop prop = DataManager.instance.getPropbyID(equipment);
            eqIconStr = prop.item_icon;

        }
        else
        {
            eqIconStr = string.Empty;
            eqSprite.transform.parent.gameObject.SetActive(false);
        }
        ShowEquip(false);
    }

    /// <summary>
    /// Switches the equipment button between two modes. While showing, the button displays the "ME"
    /// sprite at 100x72 and the character wears eqIconStr. Otherwise it displays the equipment icon
    /// at 100x100 and the character is shown plainly.
    /// </summary>
    private void ShowEquip(bool show)
    {
        eqShow = show;
        if (eqShow)
        {
            eqSprite.spriteName = "ME";
            eqSprite.width = 100;
            eqSprite.height = 72;
            ShaunController.Instance.ShowEquipInMain(eqIconStr);
        }
        else
        {

            // With no cached icon the sprite name is left as it was, so only the size changes.
            if (!string.IsNullOrEmpty(eqIconStr))
            {
                eqSprite.spriteName = eqIconStr;
            }
            eqSprite.width = 100;
            eqSprite.height = 100;
            ShaunController.Instance.ShowInMainUI();
        }
    }

    public void ChangeShaunState()
    {
        ShowEquip(!eqShow);
    }

    /// <summary>
    /// Spreads the spare width of the background over the menu as padding. Example: buttons 600
    /// wide in total on an 800-wide background leave 200, so padding is 20 and the table shifts 20
    /// to the left. When the buttons fill or exceed the background, padding stays 0.
    /// </summary>
    private void ReMenuPositon()
    {
        UISprite[] btSprites = MenuTable.GetComponentsInChildren<UISprite>();
        int w = 0;
        float padding = 0f;
        foreach (UISprite sprite in btSprites)
        {
            w += sprite.width;
        }
        int tw = bgSprite.width;
        if (tw > w)
        {
            w = tw - w;
            padding = w / 10.0f;
        }
        MenuTable.padding = new Vector2(padding, 0);
        MenuTable.transform.localPosition = Vector3.left * padding;
        MenuTable.Reposition();
    }

    void OnCheck()
    {
        // Emptying both queues and cancelling a pending showE stops a previous round's badges from
        // being shown again alongside this round's.
        notices.Clear();
        exclamationmarks.Clear();
        CancelInvoke("showE");

        if (gameObject.activeSelf)
        {
            CheckAchievement();
            CheckMail();
            CheckFrament();
            CheckPlayer();
            CheckRank();
            CheckFriends();
            // Sign-in is asynchronous, so its badge joins the queue only when the reply arrives;
            // a reply after showE has drained the queue shows it itself.
            CheckSgin();
            // Only the first round, started from Start, waits two seconds; later rounds show
            // badges right after queuing them.
            if (!isChecked)
            {
                // show notices delay 
                Invoke("showE", 2);
            }
            else
            {
                showE();
            }
        }
        // Set even when the object is inactive, so the next OnEnable runs a full check.
        isChecked = true;



    }

    void showE()
    {

        // Badges queued while the menu was hidden are dropped rather than shown later.
        if (!gameObject.activeSelf)
        {
            notices.Clear();
            exclamationmarks.Clear();
            return;
        }
        ShowUINotices();
        ShowExclamationmarks();
    }

    /// <summary>
    /// Pending achievement rewards give the button a notice and a counter badge; with none, both
    /// are removed.
    /// </summary>
    public void CheckAchievement()
    {
        int achievementCount = DataManager.instance.getRewardAchievement();
        if (achievementCount > 0)
        {
            notices.Enqueue(new Exdata(achivementbt.gameObject));
            // The 30, 45 pair is the badge offset that ShowExclamationmarks passes on unchanged;
            // every counter badge in this class uses it.
            exclamationmarks.Enqueue(new Exdata(achivementbt.gameObject, achievementCount, 30, 45));
        }
        else
        {
            UIEffectController.Instance.HideUINotice(achivementbt.gameObject);
            UIEffectController.Instance.HideEmark(achivementbt.gameObject);
        }
    }

    public void CheckMail()
    {
        int mailCount = MailDataClass.Instance.hasNew;
        if (mailCount > 0)
        {
            notices.Enqueue(new Exdata(emailbt.gameObject));
            exclamationmarks.Enqueue(new Exdata(emailbt.gameObject, mailCount, 30, 45));
        }
        else
        {
            UIEffectController.Instance.HideUINotice(emailbt.gameObject);
            UIEffectController.Instance.HideEmark(emailbt.gameObject);
        }
    }

    /// <summary>
    /// The label shows the total fragment count. The bag gets a notice, with no counter, when at
    /// least one fragment type has reached the number its fragment_num asks for.
    /// </summary>
    public void CheckFrament()
    {
        int fragmentNum = DataManager.instance.getFragmentNum();
        FramentNumLabel.text = "" + fragmentNum;
        bool canComp = false;

        // The loop reuses fragmentNum for per-type counts and stops at the first type that
        // qualifies; an empty list leaves canComp false.
        foreach (Fragment frag in DataManager.instance.getFraments)
        {
            fragmentNum = DataManager.instance.getFragmentNum(frag.id);
            canComp = fragmentNum >= frag.fragment_num;
            if (canComp)
            {
                break;
            }
        }
        if (canComp)
        {
            notices.Enqueue(new Exdata(bagbt.gameObject));
        }
        else
        {
            UIEffectController.Instance.HideUINotice(bagbt.gameObject);
        }
    }

    /// <summary>
    /// Badges the character button when the player can afford an upgrade or an unowned equipment or
    /// decoration prop; only upgrades add a counter.
    /// </summary>
    public void CheckPlayer()
    {


        // Before the guide reaches this button the method returns without queuing or hiding
        // anything, so any earlier badge is left as it is.
        if (Player.isNew < mybt.controllGuide)
        {
            return;
        }


        Level lastLevel = DataManager.instance.getlastLevel();

        int canUpgradeMaxCount = 0;
        bool showNotice = false;
        // Players already at the last level skip straight to the prop check.
        if (Player.level < lastLevel.level)
        {
            Level thislvl = DataManager.instance.getLevelbylevel(Player.level);
            showNotice = Player.pumpkin >= thislvl.upgrade_cost || (thislvl.super_upgrade_cost > 0 && Player.tomato >= thislvl.super_upgrade_cost);
            if (showNotice)
            {
                // An affordable super upgrade counts every remaining level at once. For example,
                // level 3 with a last level of 10 gives 7.
                if (thislvl.super_upgrade_cost > 0 && Player.tomato >= thislvl.super_upgrade_cost)
                {
                    // can super upgrade
                    canUpgradeMaxCount = lastLevel.level - thislvl.level;
                }
                else if (thislvl.upgrade_cost > 0)
                {
                    // count can upgrade num, each paid from what the ones before leave
                    int pumpkin = Player.pumpkin;
                    // Each level's upgrade_cost is paid from what is left. A level that can't be
                    // afforded is skipped, but later levels are still tried. Example: 250 pumpkin
                    // and three remaining levels costing 100 each count 2 (250 to 150 to 50, then
                    // the third is skipped).
                    do
                    {
                        if (pumpkin >= thislvl.upgrade_cost)
                        {
                            canUpgradeMaxCount += 1;
                            pumpkin -= thislvl.upgrade_cost;
                        }
                        thislvl = DataManager.instance.getLevelbylevel(thislvl.level + 1);
                    } while (thislvl.level < lastLevel.level);
                }
                else
                {
                    canUpgradeMaxCount = 0;
                }
            }
        }
        // Props already held are ignored. When a prop has both a pumpkin and a tomato price, the
        // tomato comparison is the one that decides.
        if (!showNotice)
        {
            List<Prop> eqProps = DataManager.instance.getEqAndDec();
            foreach (Prop prop in eqProps)
            {
                bool hadProp = DataManager.instance.IsHoldProp(prop.item_id);
                if (!hadProp)
                {
                    int usePumpkin;
                    int useTomato;
                    int rmb;
                    DataManager.instance.getPropPrice(prop, out usePumpkin, out useTomato, out rmb);
                    if (usePumpkin > 0)
                    {
                        showNotice = Player.pumpkin >= usePumpkin;
                    }
                    if (useTomato > 0)
                    {
                        showNotice = Player.tomato >= useTomato;
                    }
                    if (showNotice)
                    {
                        break;
                    }
                }

            }

        }
        if (showNotice)
        {
            notices.Enqueue(new Exdata(mybt.gameObject));
            // A notice from an affordable prop alone has canUpgradeMaxCount 0, so it gets no
            // counter.
            if (canUpgradeMaxCount > 0)
            {
                exclamationmarks.Enqueue(new Exdata(mybt.gameObject, canUpgradeMaxCount, 30, 45));
            }
        }
        else
        {
            UIEffectController.Instance.HideUINotice(mybt.gameObject);
            UIEffectController.Instance.HideEmark(mybt.gameObject);
        }
    }

    public void CheckSgin()
    {
        DataManager.instance.getSigninData(OnCheckSign);
    }

    /// <summary>
    /// A failed request changes nothing, so the sign button keeps whatever badge it had.
    /// </summary>
    void OnCheckSign(bool succ, rqback_Signin rqback)
    {
        if (!succ) return;
        bool notSigned = !DataManager.instance.signined;
        // signined comes from DataManager and is read here after the sign-in data request returns.
        if (notSigned)
        {
            string lastSign = DataManager.instance.lastSignTime;
            string nowTime = DateTime.Now.ToShortDateString();
            // lastSignTime has to be in the same culture-dependent short date format as
            // DateTime.Now.ToShortDateString() for this equality to hold. When it differs from
            // today, the sign-in screen opens directly instead of a badge.
            if (!lastSign.Equals(nowTime))
            {
                //popp signin ui
                GameObject go = UIController.Instance.ShowSecendUI("UI/SigninUI");
                SigninUI signui = go.GetComponent<SigninUI>();
                signui.Init(rqback.result);
            }
            else
            {
                notices.Enqueue(new Exdata(signbt.gameObject));
                // While a delayed showE is pending, the notice simply waits in the queue for it.
                if (isChecked && !IsInvoking("showE"))
                {
                    showE();
                }
            }
        }
        else
        {
            UIEffectController.Instance.HideUINotice(signbt.gameObject);
        }
    }

    /// <summary>
    /// Counts friends that have a challenge or plunder mail. The continue makes a friend with both
    /// count once. Null friend data gives 0 and removes the badge, and no plain notice is ever
    /// queued here.
    /// </summary>
    public void CheckFriends()
    {
        int Reddots = 0;
        rqback_FriendList_result[] friends = DataManager.instance.FriendsData;

        if (friends != null)
        {
            foreach (rqback_FriendList_result frie in friends)
            {
                if (MailDataClass.Instance.getMailAboutFriend(frie.id, EMailType.emtDekaron) != null)
                {
                    ++Reddots;
                    continue;
                }
                if (MailDataClass.Instance.getMailAboutFriend(frie.id, EMailType.emtPlunder) != null)
                {
                    ++Reddots;
                    continue;
                }
            }
        }


        if (Reddots > 0)
        {
            exclamationmarks.Enqueue(new Exdata(friendsbt.gameObject, Reddots, 30, 45));
        }
        else
        {
            UIEffectController.Instance.HideEmark(friendsbt.gameObject);
        }
    }



    /// <summary>
    /// Stops the button animation and drops the mail-list callback on GameNet when that object
    /// exists.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("NextFrame");
        if (GameController.Instance.GameNet != null)
            GameController.Instance.GameNet.getEmaillistCallback = null;
    }

    /// <summary>
    /// During contest time the rank button gets a notice, with no counter.
    /// </summary>
    public void CheckRank()
    {
        if (DataManager.instance.IsContestTime)
        {
            notices.Enqueue(new Exdata(rankbt.gameObject));
        }
        else
        {
            UIEffectController.Instance.HideUINotice(rankbt.gameObject);
        }
    }

    /// <summary>
    /// Requests marquee text, adds the star effect once, and runs the first badge round, delayed
    /// two seconds inside OnCheck.
    /// </summary>
    void Start()
    {
        GameController.Instance.GameNet.marqueeCall(OnMarqueeCallback);
        ShowStars();
        OnCheck();

    }

    /// <summary>
    /// Every notice sits at offset 0, -20 from its button.
    /// </summary>
    void ShowUINotices()
    {
        while (notices.Count > 0)
        {
            Exdata ex = notices.Dequeue();
            UIEffectController.Instance.ShowUINotice(ex.gameobject, 0, -20);
        }
    }

    void ShowExclamationmarks()
    {
        while (exclamationmarks.Count > 0)
        {
            Exdata ex = exclamationmarks.Dequeue();
            Debuger.Log("ex.offset_X:" + ex.offset_X);
            UIEffectController.Instance.ShowExclamationmark(ex.gameobject, ex.num, ex.offset_X, ex.offset_Y);
        }
    }

    /// <summary>
    /// A new reply replaces the whole rotation. On failure or null data the queue stays empty and
    /// nothing scrolls.
    /// </summary>
    void OnMarqueeCallback(bool succ, string[] strs)
    {
        marquee.Clear();
        if (succ && strs != null)
        {
            foreach (string str in strs)
            {
                marquee.Enqueue(str);
            }
        }
        ShowMarquee();
    }



    /// <summary>
    /// Cycles inGamebt through sprites frame-1 to frame-6. After frame-6 is shown the counter goes
    /// back to 1.
    /// </summary>
    private void NextFrame()
    {
        inGamebt.spriteName = "frame-" + frame;
        if (frame == 6)
        {
            frame = 1;
        }
        else
        {
            frame += 1;
        }
    }

    private int frame = 1;

    /// <summary>
    /// Does nothing when the queue is empty, which ends the rotation.
    /// </summary>
    public void ShowMarquee()
    {
        if (marquee.Count > 0)
        {
            ShowMarquee(marquee.Dequeue());
        }
    }

    public void ShowMarquee(string str)
    {
        // Cancelling first keeps only one finish timer, so a direct call doesn't leave two lines
        // rotating at once.
        CancelInvoke("OnMarqueeFinish");
        marqueeLabel.text = str;
        TweenPosition mTP = marqueeLabel.GetComponent<TweenPosition>();
        // The label moves from half a screen right of centre to a full screen plus its own width
        // to the left, so it leaves the screen entirely.
        mTP.from = Vector3.right * (Screen.width / 2.0f);
        mTP.to = Vector3.left * (float)(Screen.width + marqueeLabel.width);

        // Each line is given 8 seconds regardless of its length.
        Invoke("OnMarqueeFinish", 8);
    }

    /// <summary>
    /// The line that just finished goes to the back of the queue, so the messages loop for as long
    /// as the component runs; a single message repeats itself.
    /// </summary>
    void OnMarqueeFinish()
    {
        marquee.Enqueue(marqueeLabel.text);
        ShowMarquee();
    }

    /// <summary>
    /// Instantiates the fx_star_fly effect under StarsParent, rotated -90 degrees about X.
    /// </summary>
    void ShowStars()
    {
        GameObject star = DataManager.instance.getFxBykey("fx_star_fly");
        star = NGUITools.AddChild(StarsParent, star);
        star.transform.localPosition = new Vector3(0.1f, 0.1f, 1);
        star.transform.localEulerAngles = Vector3.left * 90;
    }

    public void backbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        Debuger.Log("backbt_click");
        UIController.Instance.ShowSecendUI("UI/LucydrawUI");
    }

    public void setbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        Debuger.Log("setbt_click");
        UIController.Instance.ShowSecendUI("UI/SettingUI");
    }

    public void mybt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        Debuger.Log("mybt_click");
        UIController.Instance.ShowSecendUI("UI/DressUI");
    }

    public void friendsbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        Debuger.Log("friendsbt_click");
        UIController.Instance.ShowSecendUI("UI/FriendUI");
    }

    public void emailbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);

        if (Util.NetAvailable)
        {
            UIController.Instance.ShowSecendUI("UI/MailUI");
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", string.Empty, string.Empty, null);
        }
    }

    public void achivementbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowSecendUI("UI/AchievementUI", false);
    }

    /// <summary>
    /// Opens the first-charge gift dialog for reward 101000 without granting it; its confirm button
    /// calls OnSure2Pay. The description text differs on iPhone.
    /// </summary>
    public void activitiesbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        Reward reward = DataManager.instance.getRewartbyID(101000);
        GameObject clone = UIController.Instance.ShowTopUI("UI/GetGiftUI");
        GetGiftUI uiget = clone.GetComponent<GetGiftUI>();
        uiget.title.text = "首充奖励";
        uiget.btnLabel.text = "立即领取";
        uiget.autoGit = false;
        uiget.Gift = reward.Fix;
        uiget.desclabel.text = Application.platform != RuntimePlatform.IPhonePlayer ? "购买VIP或充值任意金额即可领取礼包" : "充值任意金额即可领取礼包";
        uiget.ckFun = OnSure2Pay;
        uiget.panelGrid.transform.localPosition = Vector3.up * 36;
    }

    /// <summary>
    /// Lets the first-charge reward be claimed once.
    /// </summary>
    void OnSure2Pay()
    {

        int state = PlayerPrefs.GetInt("FIRST_CHARGE_STATE", 0);
        // Any state other than 1 sends the player to the shop's precious tab with no friend
        // target. State 1 shows the reward, stores 2 and hides the activity button, which OnEnable
        // also keeps hidden from then on.
        if (state != 1)
        {
            GameObject go = UIController.Instance.ShowSecendUI("UI/ShopUI");
            ShopUI shop = go.GetComponent<ShopUI>();
            if (shop != null)
            {
                shop.FriendId = -1;
                shop.Operate = PropOperate.up;
                shop.ShowPrecious();
            }

        }
        else
        {
            Reward reward = DataManager.instance.getRewartbyID(101000);
            GameObject clone = UIController.Instance.ShowTopUI("UI/GetGiftUI");
            GetGiftUI uiget = clone.GetComponent<GetGiftUI>();
            uiget.Gift = reward.Fix;

            PlayerPrefs.SetInt("FIRST_CHARGE_STATE", 2);
            activitiesbt.gameObject.SetActive(false);
        }

    }

    public void gotTurntable()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowSecendUI("UI/LucydrawUI");
    }

    /// <summary>
    /// Cached rank data opens the screen at once; otherwise it is fetched first and
    /// OnSyncTotalRankdata opens the screen.
    /// </summary>
    public void rankbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);

        if (Util.NetAvailable)
        {
            rqback_Rank_result result = Util.GetAllrankData();
            if (result != null)
            {
                UIController.Instance.ShowSecendUI("UI/RankUI");
            }
            else
            {
                GameController.Instance.GameNet.getAllRanklist(OnSyncTotalRankdata);
            }
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");
        }
    }

    void OnSyncTotalRankdata(bool succ, rqback_Rank rqback)
    {
        // The reply goes to DataManager before anything else, whether or not it succeeded.
        DataManager.instance.OnSyncTotalRankdata(succ, rqback);
        if (!succ)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "数据请求失败!");
        }
        else
        {
            UIController.Instance.ShowSecendUI("UI/RankUI");
        }
    }

    public void shopbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        GameObject go = UIController.Instance.ShowSecendUI("UI/ShopUI");
        ShopUI shop = go.GetComponent<ShopUI>();
        if (shop != null)
        {
            shop.FriendId = -1;
            shop.Operate = PropOperate.up;
            shop.ShowProps();
        }

    }

    /// <summary>
    /// Sign-in data is requested again on every click, and the screen opens only from the reply.
    /// </summary>
    public void signbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (Util.NetAvailable)
        {
            DataManager.instance.getSigninData(OnSigninCall);
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");
        }
    }

    void OnSigninCall(bool succ, rqback_Signin rqback)
    {
        if (succ)
        {
            GameObject go = UIController.Instance.ShowSecendUI("UI/SigninUI");
            SigninUI signui = go.GetComponent<SigninUI>();
            signui.Init(rqback.result);
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "数据请求失败!");
        }
    }

    public void fragmentbt_click()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (Util.NetAvailable)
        {
            UIController.Instance.ShowSecendUI("UI/FragmentUI");
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");
        }
    }

    /// <summary>
    /// Checkpoints are unlocked before the checkpoint screen is built.
    /// </summary>
    public void main_inGamebt_click()
    {
        DataManager.instance.UnlockCheckPoints();
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowSecendUI("UI/CheckpointUI");
    }
}

/// <summary>
/// One badge request. Notices use only gameobject, while counter badges also use num and the X/Y
/// offsets passed to UIEffectController.
/// </summary>
public class Exdata
{
    public GameObject gameobject;
    public int num;
    public float offset_X;
    public float offset_Y;
    public Exdata(GameObject gameobject = null, int num = 0, float offset_X = 0, float offset_Y = 0)
    {
        this.gameobject = gameobject;
        this.num = num;
        this.offset_X = offset_X;
        this.offset_Y = offset_Y;
    }
}
