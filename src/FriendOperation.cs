/*
 * Builds a per-friend action panel with challenge, plunder, give and help. Show places the panel
 * under a parent row and stores the friend record, whose id every action then sends. Challenge and
 * plunder make a network call whose callback decides whether to enter a battle. Give and help open
 * the shop UI in a friend mode. Each action first checks that the network is available and
 * otherwise shows the no-network alert. Show must run before any action, because the handlers read
 * data.id.
 */
using UnityEngine;
using Junfine.Debuger;
public class FriendOperation : MonoBehaviour
{
    public UIButton dekaron;
    public UIButton plunder;
    public UIButton give;
    public UIButton help;

    /// <summary>
    /// 好友数据
    /// </summary>
    private rqback_FriendList_result data;
    public rqback_FriendList_result Data { get { return data; } }

    /// <summary>
    /// 玩家道具id
    /// </summary>
    private int propId=192001;

    public void Show(Transform parent, rqback_FriendList_result data, float offsetY = -80f)
    {
        gameObject.SetActive(true);
        // The offset is added to the parent's local y, so a parent at y=100 with the default -80
        // puts the panel at y=20. Local x and z are set to zero.
        offsetY = parent.transform.localPosition.y + offsetY;
        transform.localPosition = Vector3.up * offsetY;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        this.data = data;
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 好友挑战
    /// </summary>
    public void OPDekaron()
    {
        if (Util.NetAvailable)
        {
            //.........提前查检是否在免战时期，是否挑战距离
            GameController.Instance.GameNet.canChallengeCall(new CallBackWithParams<bool, int>(OnOPDekaron), data.id);
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", string.Empty, string.Empty);
        }
    }
    private void OnOPDekaron(bool succ, int erroCode)
    {
        if (succ)
        {
            // A successful call with a positive code means the request was refused. Codes 17 to 21
            // each show their own alert; any other positive code shows nothing and starts no
            // battle. A code of zero or less enters the challenge battle, and a failed call does
            // nothing.
            if (erroCode > 0)
            {
                switch (erroCode)
                {
                    case 17:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "玩家处于保护期不能进行掠夺或挑战！");
                        break;
                    case 18:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "不能掠夺自己！");
                        break;
                    case 19:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "已经向好友发起挑战！");
                        break;
                    case 20:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "挑战已过期！");
                        break;
                    case 21:
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "挑战距离不足,不能应战！");
                        break;
                }
            }
            else
            {
                GameController.Instance.EnterBattle(battleEnum.Dekaron, data.id, null);
            }
        }
    }
    /// <summary>
    /// 掠夺
    /// </summary>
    public void OPPlunder()
    {
        Debuger.Log("........掠夺");
        if (Util.NetAvailable)
        {
            int haveNum = Player.getPropNumFromID(propId);
            // This local count check happens before the request, but the item is only used up in
            // the callback.
            if (haveNum > 0)
            {
                GameController.Instance.GameNet.openPlunderRevengeCall(new CallBackWithParams<bool>(OnopenPlunderRevengeCall), data.id);
            }
            else
            {
                UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "挑战券不足！");
            }
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", string.Empty, string.Empty);
        }
    }
    private void OnopenPlunderRevengeCall(bool succ)
    {
        if (succ)
        {
            // The item is used only after the server accepts, so a failed request does not spend
            // it. This runs before the plunder battle is entered.
            Player.userPropFromID(propId);
            GameController.Instance.EnterBattle(battleEnum.Plunder, data.id, null);
        }
    }
    /// <summary>
    /// 赠送
    /// </summary>
    public void OPGive()
    {
        Debuger.Log("........赠送");
        if (Util.NetAvailable)
        {
            GameObject go = UIController.Instance.ShowSecendUI("UI/ShopUI", true);
            ShopUI ui = go.GetComponent<ShopUI>();
            // If the shop object has no ShopUI component, the shop stays open but gets no friend
            // id or mode.
            if (ui != null)
            {
                ui.FriendId = data.id;
                ui.Operate = PropOperate.give;
                ui.ShowProps();///爲Operatege賦值後繞ShowProps方法顯示道具數據
            }
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// 求助
    /// </summary>
    public void OPHelp()
    {
        Debuger.Log("........求助");
        if (Util.NetAvailable)
        {
            GameObject go = UIController.Instance.ShowSecendUI("UI/ShopUI", true);
            ShopUI ui=go.GetComponent<ShopUI>();
            if (ui != null)
            {
                ui.FriendId = data.id;
                // This is the same flow as OPGive but sets the seekHelp mode, so the shop lists
                // items for asking this friend for help.
                ui.Operate = PropOperate.seekHelp;
                ui.ShowProps();///爲Operatege賦值後繞ShowProps方法顯示道具數據
            }
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", string.Empty, string.Empty);
        }
    }
}
