/*
 * Sends a friend request for the numeric ID typed into the input, after checking that ID against
 * the cached friend list, and shows an alert with the outcome; closing that alert removes this
 * panel. The sended flag blocks repeat requests while one is pending, and it is cleared on enable
 * and when the result arrives.
 */
using UnityEngine;



/// <summary>
/// 添加好友
/// </summary>
public class AddFriendUI : MonoBehaviour
{
    public UIButton yesbt;

    public UIButton nobt;

    public UIInput input;
    bool sended = false;
    void OnEnable()
    {
        sended = false;
    }
    public void YesBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // A tap while a request is pending shows the waiting message at once instead of sending a
        // second request.
        if (sended)
        {
            OnApplyFriendCallback(true);
            return;
        }
        string idStr = input.value;
        int id;
        if (int.TryParse(idStr, out id))
        {
            rqback_FriendList_result[] friends = Util.GetFriendData();
            if (friends != null)
            {
                for (int i = 0; i < friends.Length; i++)
                {
                    rqback_FriendList_result friend = friends[i];
                    if (friend.id == id)
                    {
                        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "该好友已添加!", null);
                        return;
                    }
                }
            }
        }
        // Empty input does nothing, and text that is not an integer, such as "12a", reports
        // failure without a network call.
        if (!string.IsNullOrEmpty(idStr))
        {
            if (!int.TryParse(idStr, out id))
            {
                OnApplyFriendCallback(false);
                return;
            }
            sended = true;
            GameController.Instance.GameNet.applyFriendCall(new CallBackWithParams<bool>(OnApplyFriendCallback), id);
        }
    }

    void OnApplyFriendCallback(bool isGet)
    {
        sended = false;
        string str = string.Empty;
        if (isGet)
        {
            str = "等待玩家回复";
        }
        else
        {
            str = "账号错误 添加失败";
        }
        UIController.Instance.ShowAlertUI ("UI/Alert_yesUI", "提示", str, OnAlertCose);
    }

    void OnAlertCose(bool sure)
    {
        UIController.Instance.DestroyTopUI();
    }

    public void NoBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.DestroyTopUI();
    }
}
