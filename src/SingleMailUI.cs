/*
 * Renders one mail entry in a list and handles its two buttons. SetData stores the SingleMailInfo,
 * and ShowData fills in the type, sender, time and a width-limited content preview. Clicking the
 * entry sends ShowSingleMail with this component up the hierarchy. Deleting asks the server first;
 * on success the mail is removed from MailDataClass and ShowMailList is sent upwards so a parent
 * can redraw.
 */
using UnityEngine;
using System;

public class SingleMailUI : MonoBehaviour
{
	private const string SEND_NICK_TITLE = "发件人：";

	private const string ELLIPSIS_STRING = "...";		//	vi 省略很长很长的字符串
	/// <summary>
	/// Width limit for the content preview, measured the way Util.GetStringWidth measures
	/// Label_ItemContent.
	/// </summary>
	private const float SINGLE_MAIL_CONTENT_LIMIT_WIDTH = 1248.0f;

	public UIButton MailItem;
	public UIButton Btn_ItemDelete;
	public UILabel Label_ItemType;
	public UILabel Label_ItemSend;
	public UILabel Label_ItemTime;
	public UILabel Label_ItemContent;

	public UISprite typeSprite;

	private SingleMailInfo data;
	public SingleMailInfo Data{
		get{return this.data;}
	}


	void Awake()
	{
		this.MailItem.onClick.Add(new EventDelegate(ClickEvent_ChooseMail));
		this.Btn_ItemDelete.onClick.Add(new EventDelegate(ClickEvent_DeleteMail));
	}

	public void SetData(SingleMailInfo data){
		this.data = data;
		this.ShowData();
	}

	public void ShowData()
	{
		if(this.data != null)
		{
			Label_ItemType.text = GetMailTypeString((EMailType)this.data.smiType);
			Label_ItemSend.text = string.Format("{0}{1}", SEND_NICK_TITLE, this.data.SmiSendNick);
			// The send time goes through CommonResource.getServerTime and is used as DateTime
			// ticks; the format shows only the day and hour:minute.
			Label_ItemTime.text = (new DateTime(CommonResource.getServerTime(this.data.smiSendTime))).ToString("dd日 HH:mm");
			Label_ItemContent.text = GetNeedString(this.data.SmiContentFormat);
			// Mails with smiStatus above zero get a black type sprite and others a white one; the
			// null branch leaves the color unchanged.
			typeSprite.color = data.smiStatus > 0 ? Color.black : Color.white;
		}
		else
		{
			Label_ItemType.text = string.Empty;
			// With no data, the sender label keeps only its prefix.
			Label_ItemSend.text = SEND_NICK_TITLE;
			Label_ItemTime.text = string.Empty;
			Label_ItemContent.text = string.Empty;
		}
	}

	private void ClickEvent_ChooseMail()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		// DontRequireReceiver lets the click pass silently when no parent handles ShowSingleMail.
		this.SendMessageUpwards("ShowSingleMail",this,SendMessageOptions.DontRequireReceiver);
	}

	private void ClickEvent_DeleteMail()
	{
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		this.DeleteMail();
	}

	public void DeleteMail()
	{
		// Without a network the request is not sent, and an alert is shown instead.
		if(Util.NetAvailable)
		{
			GameController.Instance.GameNet.deletMail(OnDeletMail, this.data.smiID);
		}
		else
		{
			UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败", string.Empty, null);
		}
	}

	void OnDeletMail(bool succ)
	{
		if (succ) 
		{
			// Local data is removed only after the server confirms; parents are then asked to
			// rebuild the list.
			MailDataClass.Instance.DeleteSingleMailInfo(this.data.smiID);
			this.SendMessageUpwards("ShowMailList");
		}
		else
		{
			UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "删除失败!", null);
		}

	}

	private string GetMailTypeString(EMailType vType)
	{
		string StringType = string.Empty;
		// Unknown types give an empty label; emtDekaron and emtDekaronResult share the same text.
		switch(vType)
		{
			case EMailType.emtCommon:
				StringType = "普通";
				break;
			case EMailType.emtGift:
				StringType = "礼物";
				break;
			case EMailType.emtDekaron:
				StringType = "挑战";
				break;
			case EMailType.emtPlunder:
				StringType = "掠夺";
				break;
			case EMailType.emtSeekHelp:
				StringType = "求助";
				break;
			case EMailType.emtGive:
				StringType = "赠送";
				break;
			case EMailType.emtAddFriends:
				StringType = "好友";
				break;
			case EMailType.emtThanks:
				StringType = "答谢";
				break;
			case EMailType.emtDekaronResult:
				StringType = "挑战";
				break;
			default:
				break;
		}
		return StringType;
	}

	private string GetNeedString(string vSource)
	{
		if(string.IsNullOrEmpty(vSource))
		{
			return vSource;
		}

		// Text made only of [@+] markers is returned unchanged, markers included.
		string aTestString = vSource.Replace("[@+]", string.Empty);
		if(string.IsNullOrEmpty(aTestString))
		{
			return vSource;
		}

		// Both markers are stripped from the preview. The cut width leaves room for the ellipsis,
		// and the ellipsis is appended only when the stripped text is wider than the limit. For
		// example, if the ellipsis measured 30, text wider than 1248 would be cut against 1218 and
		// then given '...'.
		aTestString = aTestString.Replace("[@-]", string.Empty);
		string aTestStringCut = Util.GetStringValueForWidth(Label_ItemContent, aTestString, SINGLE_MAIL_CONTENT_LIMIT_WIDTH - Util.GetStringWidth(Label_ItemContent, ELLIPSIS_STRING), SINGLE_MAIL_CONTENT_LIMIT_WIDTH);
		if(Util.GetStringWidth(Label_ItemContent, aTestString) > SINGLE_MAIL_CONTENT_LIMIT_WIDTH)
		{
			aTestStringCut += ELLIPSIS_STRING;
		}

		return aTestStringCut;
	}
}
