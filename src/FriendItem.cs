/*
 * Fills one friend row from a friend-list record and handles its buttons. The add button either
 * runs a caller callback labelled PK or sends a friend request. Deleting calls the server, then
 * removes the friend from DataManager.FriendsData and hides the row. The challenge and revenge
 * buttons enter a battle with a stored mail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendItem : MonoBehaviour
{
    [SerializeField]
    private UISprite headIcon;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel idLabel;
    [SerializeField]
    private UILabel integralLabel;
    [SerializeField]
    private UILabel bestLabel;
    [SerializeField]
    private UILabel rankLabel;
    [SerializeField]
    private UISprite rankSprite;
    [SerializeField]
    private GameObject fightbtn;
    [SerializeField]
    private GameObject hunderBtn;
    [SerializeField]
    private GameObject deletBtn;
    [SerializeField]
    private UITexture headTexture;
    [SerializeField]
    private GameObject addBtn;
    private UILabel addBtnLabel;
    /// <summary>
    /// Record shown in this row. Its firend_id field is used both as the rank and as the key for
    /// removal on delete.
    /// </summary>
    private rqback_FriendList_result data;
    private UISprite bgSprite;
	private CallBackWithParams<FriendItem> onClickCallback;
	private SingleMailInfo tzMail;
	private SingleMailInfo ldMail;


	public rqback_FriendList_result Data
	{
		get{return data;}
	}

	public CallBackWithParams<FriendItem> OnClickCallbcak
	{
		set{onClickCallback = value;}
	}

    public void SetData(rqback_FriendList_result data, CallBackWithParams<FriendItem> onClick)
    {
        this.data = data;
        this.onClickCallback = onClick;
        // The add button's first child label is found once and cached.
        if (this.addBtnLabel == null)
        {
            UILabel[] labArray = addBtn.GetComponentsInChildren<UILabel>();
            if (labArray.Length > 0)
            {
                this.addBtnLabel = labArray[0];
            }
        }
        this.addBtn.SetActive(true);
        if (this.addBtnLabel != null)
        {
            // A callback given means PK mode; otherwise the button sends a friend request.
            this.addBtnLabel.text = onClick != null ? "PK" : "添加";
        }
        // With no image the default sprite is shown; otherwise GameController loads the image into
        // the texture.
        if (string.IsNullOrEmpty(data.head_img))
        {
            this.headIcon.spriteName = "icon_me";
            this.headIcon.gameObject.SetActive(true);
            this.headTexture.gameObject.SetActive(false);
        }
        else
        {
            this.headIcon.gameObject.SetActive(false);
            this.headTexture.gameObject.SetActive(true);
            GameController.Instance.SetHeadImg(data.head_img,this.headTexture);
        }
        // The level shown is never below 1.
        this.levelLabel.text = (string.Empty + Mathf.Max(data.level, 1));
        this.idLabel.text = string.IsNullOrEmpty(data.nickName) ? ("ID:" + data.id) : data.nickName;
        this.integralLabel.text = "总积分:" + data.integral;
        this.bestLabel.text = "单局最高积分:" + data.sigleintefral;
        int rank = data.firend_id;
		this.rankLabel.text = string.Empty;
        // Ranks 1-3 use a medal sprite named by rank; higher ranks show the number instead.
        if (rank > 3)
        {
            this.rankSprite.gameObject.SetActive(false);
			this.rankLabel.text = string.Empty + rank;
        }
        else
        {
            this.rankSprite.gameObject.SetActive(true);
            this.rankSprite.spriteName = "lv_ico_" + rank;
        }
        this.ShowDeletBtn(false);
        if (this.bgSprite == null)
        {
            this.bgSprite = GetComponent<UISprite>();
        }
        // The player's own row gets a green tint. The colour is set in both branches because rows
        // can be refilled with new data.
        if (data.id == Player.ID)
        {
            this.bgSprite.color = new Color(80f/255, 1f, 150f/255);
        }
        else
        {
            this.bgSprite.color = Color.white;
        }
        fightbtn.SetActive(false);
        hunderBtn.SetActive(false);

        // In PK mode, if the button's guide value is still 0, its guide list is reset to a single
        // step and the guide state is reinitialised.
        if (this.addBtnLabel != null && this.addBtnLabel.text.Equals ("PK"))
        {
            UIButton btn = this.addBtn.GetComponent<UIButton> ();
            if(Util.getGuideValue (btn.guideType)==0)
            {
                btn.guides.Clear();
                btn.guides.Add(0);
                btn.IniGuidState();
            }
        }
    }

    private void OnClick()
    {
    }

    /// <summary>
    /// Forwards item drags to ancestors so the list can react.
    /// </summary>
    private void OnDrag(Vector2 de)
    {
        SendMessageUpwards("onDragStarted", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The add button is swapped with delete only in PK mode. Otherwise its visibility is left
    /// alone.
    /// </summary>
    public void ShowDeletBtn(bool show = true)
    {
        this.deletBtn.SetActive(show);
        if(this.onClickCallback != null)
		{
            this.addBtn.SetActive(!show);
        }
    }

	public void OnFightBtnClick()
	{
		// The mail reference is cleared after use, so each stored mail starts at most one battle.
		if(tzMail != null)
		{
			GameController.Instance.EnterBattle(battleEnum.Challenge, data.id, tzMail);
			tzMail = null;
		}
	}

	public void OnHunderBtnClick()
	{
		if(ldMail != null)
		{
			GameController.Instance.EnterBattle(battleEnum.Revenge, data.id, ldMail);
			ldMail = null;
		}
	}

    public void OnDeleteBtnClick()
    {
        // The result arrives asynchronously in OnDelete.
        GameController.Instance.GameNet.deleteFriendCall(new CallBackWithParams<bool>(this.OnDelete), data.id);
    }

    void OnDelete(bool succ)
    {
        if (!succ)
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "删除失败！", null);
            return;
        }

        // Rebuilds the cached friend array without entries whose firend_id matches this row.
        List<rqback_FriendList_result> tempList = new List<rqback_FriendList_result>();
        rqback_FriendList_result[] list = Util.GetFriendData();
        if(list != null)
        {
            for(int i = 0;i< list.Length;i++)
            {
                rqback_FriendList_result friend = list[i];
                if(friend.firend_id != data.firend_id)
                {
                    tempList.Add(friend);
                }
            }
        }

        int count = tempList.Count;
        if (count > 0)
        {
            list = new rqback_FriendList_result[count];
            for (int i = 0; i < count; i++)
            {
                list.SetValue(tempList[i], i);
            }
            DataManager.instance.FriendsData = list;
        }
        else
        {
            // An empty result is stored as null, not as a zero-length array.
            DataManager.instance.FriendsData = null;
        }

        gameObject.SetActive(false);
        
        // Repositions the grid (the row's parent) so the hidden row leaves no gap.
        transform.parent.GetComponent<UIGrid>().Reposition();
		UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "删除成功！", null);
		
    }

    public void OnAddBtnClick()
    {
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
        if (this.onClickCallback != null)
        {
            this.onClickCallback(this);
        }
        else
        {
            // The request result goes to OnApplyFriendCallback.
            GameController.Instance.GameNet.applyFriendCall(new CallBackWithParams<bool>(OnApplyFriendCallback), data.id);
        }
    }

    void OnApplyFriendCallback(bool isGet)
    {
        string title = string.Empty;
        if (isGet)
        {
            title = "等待玩家回复";
        }
        else
        {
            title = "账号错误 添加失败";
        }
        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", title, null);
        // Asks an ancestor handler, if any, to refresh the friend list after the request.
        SendMessageUpwards("RefFriend", SendMessageOptions.DontRequireReceiver);
    }
}
