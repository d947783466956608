/*
 * Drives the mailbox screen: a scrolling list of mails read from MailDataClass, and a detail panel
 * that shows one mail at a time. Enabling the component fills the list, and disabling it saves the
 * mail data locally. ShowSingleMail first resets the detail panel with HideSingleMail. A per-type
 * method then picks the layout and action buttons from the mail's smiFunction state, after which
 * the body text is laid out as labels with clickable links and the attachment slots are filled.
 * Action handlers change smiFunction on curMail and call ShowSingleMail again to redraw, while
 * closing or deleting reports the mail's status and function through readMail.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Junfine.Debuger;

public class MailUI : MonoBehaviour
{
    /// <summary>
    /// Default body label height. ShowSingleMail resets mContentHeight to this value before each
    /// redraw.
    /// </summary>
    private const int CONTENT_HEIGHT_MIN = 410;
    /// <summary>
    /// Taller body height, chosen by ShowMailInfo_Common and ShowMailInfo_AddFriends because those
    /// layouts show no type-specific block.
    /// </summary>
    private const int CONTENT_HEIGHT_MAX = 650;
    /// <summary>
    /// Written back to Label_MailTitle on every reset by HideSingleMail.
    /// </summary>
    private const string MAIL_STRING_TITLE = "邮件内容";
    /// <summary>
    /// Written to Label_MailTips each time ShowMailList runs.
    /// </summary>
    private const string MAIL_STRING_TIPS = "邮件可保存10天，过期将自动删除";
   
   //==主面板==
    public GameObject Panel_List;
    
    //==内容面板==
    public GameObject Panel_Content;
    //=不同类型邮件内容结构
    public GameObject Mail_Gift;
    /// <summary>
    /// Each of these roots holds one mail type's layout. HideSingleMail turns every one off, and
    /// the ShowMailInfo_ method for the mail's type turns its own back on. Both challenge types
    /// share Mail_Dekaron, common mails use none, and Mail_File is shown only when ShowSingleMail
    /// fills an attachment slot.
    /// </summary>
    public GameObject Mail_Dekaron;
    public GameObject Mail_Plunder;
    
    public GameObject Mail_SeekHelp; 
    
    public GameObject Mail_Give;
    public GameObject Mail_AddFriends;
    public GameObject Mail_File;
    //===============================================    
    
    public UILabel Label_MailTips;
    
    //主面板 邮件Item list
    public UIScrollView ScrollView_MailList;
    public UIGrid       Grid_MailList;
    /// <summary>
    /// Rows are drawn by RenderSingleTableMail, which Awake assigns as the grid's itemAction.
    /// </summary>
    public PanelGrid    Table_MailList;
    
    /// <summary>
    /// Only checked for null. ShowMailList does not rebuild the list when it is unassigned.
    /// </summary>
    public SingleMailUI SingleMailListItem;
	
	public UIButton Btn_Close;
	
	//===========每个邮箱里面的内容==========	
	public UILabel      Label_MailTitle;
	/// <summary>
	/// Used as a template: ReSetMailContentInfo clones it for each piece of body text, and
	/// HideSingleMail leaves its own text empty.
	/// </summary>
	public UILabel      Label_MailContent;
	
	public UILabel Label_MailSend;
	
	
	
	/// <summary>
	/// Each FileItemList entry must have children named Label_FileItemNum and Sprite_FileItemIcon,
	/// because HideSingleMail and ShowSingleMail look them up by those names.
	/// </summary>
	public UILabel Label_FileTitle;
    //附件内容 UI 布局
    public List<GameObject> FileItemList;
    
    //#####################
	
    //[按钮来执行事件]
	public UIButton Btn_Gift;
	public UIButton Btn_Fire;
    public UIButton Btn_DekaronGive;
    
    //[#########################]
    public UITexture Sprite_DekaronGround;
    public UILabel Label_DekaronResult;
    /// <summary>
    /// Placed at x 230 for a victory and x -230 for a defeat by ShowMailInfo_Dekaron_Result.
    /// </summary>
    public GameObject DekaronResult_obj;
    public UILabel Label_DekaronOtherID;
    public UILabel Label_DekaronVS;
    public UILabel Label_DekaronSelfID;

    public UIButton Btn_Revenge;
    
    public UIButton Btn_HelpIgnore;
    public UIButton Btn_HelpAgree;
    
    public UIButton Btn_Receive;
    public UIButton Btn_Thank;
    
    public UIButton Btn_FriendAgree;
    public UIButton Btn_FriendIgnore;
    
    /// <summary>
    /// Shown by ShowDisableBtn with a status text in place of the action buttons once a mail has
    /// been handled.
    /// </summary>
    public GameObject HintInfo;
    public UILabel Label_Hint;
    
    /// <summary>
    /// The mail open in the detail panel. ShowSingleMail sets it and DeleteCurMail clears it. Every
    /// click handler reads curMail.Data, so they only work while a mail is open.
    /// </summary>
    private SingleMailUI curMail;
    
    /// <summary>
    /// Labels cloned for the current body text. HideSingleMail destroys them before the next mail
    /// is drawn.
    /// </summary>
    private List<UILabel> mMailContentList = new List<UILabel>();  //保存邮件内容列表
    /// <summary>
    /// Height applied to Label_MailContent before cloning, so every body label inherits it.
    /// </summary>
    private int mContentHeight = CONTENT_HEIGHT_MIN;    
    
    void Awake()
    {
	    // The row callback has to be set before the first RefeshGrid, which OnEnable triggers.
	    Table_MailList.itemAction = this.RenderSingleTableMail;
	    RegistClickEvent();
	}
	
	private void RegistClickEvent()
	{
	   // Called only from Awake, so each button gets one delegate.
	   Btn_Close.onClick.Add(new EventDelegate(this.ClickEvent_Close));
	   Btn_Gift.onClick.Add(new EventDelegate(this.ClickEvent_Gift));
	   Btn_Fire.onClick.Add(new EventDelegate(this.ClickEvent_Fire));
	   Btn_DekaronGive.onClick.Add(new EventDelegate(this.ClickEvent_DekaronGive));
	   Btn_Revenge.onClick.Add(new EventDelegate(this.ClickEvent_Revenge));
	   Btn_HelpIgnore.onClick.Add(new EventDelegate(this.ClickEvent_HelpIgnore));
	   Btn_HelpAgree.onClick.Add(new EventDelegate(this.ClickEvent_HelpAgree));
	   Btn_Receive.onClick.Add(new EventDelegate(this.ClickEvent_Receive));
	   Btn_Thank.onClick.Add(new EventDelegate(this.ClickEvent_Thank));
	   Btn_FriendAgree.onClick.Add(new EventDelegate(this.ClickEvent_FriendAgree));
	   Btn_FriendIgnore.onClick.Add(new EventDelegate(this.ClickEvent_FriendIgnore));
	}
	
	void OnEnable()
	{
        // The list is rebuilt on every enable, so rows reflect whatever MailDataClass holds at
        // that point.
        ShowMailList();

	}
	
	void OnDisable()
	{
	    // Persists changes made while the screen was open, such as smiStatus and smiFunction
	    // updates.
	    MailDataClass.Instance.SaveMailInfoLocal();
	}
	
	public void ShowMailList()
	{
	    if (Label_MailTips != null)
	    {
	       Label_MailTips.text = MAIL_STRING_TIPS;
	    }
        // The tips label is set even when this early return skips the rebuild.
        if (SingleMailListItem == null)
        {
            return;
        }

        List<object> listMail = new List<object>();
        // Rows follow the dictionary's enumeration order. Each SingleMailInfo value becomes one
        // row.
        foreach (KeyValuePair<int, SingleMailInfo> pair in MailDataClass.Instance.mMailInfoDic)
        {
            listMail.Add(pair.Value);
        }
        // The list has to be assigned before RefeshGrid, which draws rows from it.
        Table_MailList.list = listMail;
        Table_MailList.RefeshGrid();
        
	}
	
	private void RenderSingleTableMail(Transform t, object o)
	{

      // If o is not a SingleMailInfo, the as cast yields null and SetData receives null.
      t.gameObject.GetComponent<SingleMailUI>().SetData(o as SingleMailInfo);
      t.gameObject.SetActive(true);
	}
	
	//=========设置单个邮箱的样式==============
	//======包括不同单个邮箱结构的显示
    
    private void HideSingleMail()
    {
        // Returns the detail panel to a blank state: every type block, button and hint is hidden,
        // the texts are cleared, attachment slots are emptied and cloned body labels are
        // destroyed. ShowSingleMail runs this first, so nothing from the previous mail or state
        // remains.
        Label_MailTitle.text = MAIL_STRING_TITLE;
        Label_MailContent.text = string.Empty;
        Label_MailSend.text = string.Empty;
        
        Btn_Gift.gameObject.SetActive(false);
        Mail_Gift.SetActive(false);
        
        Btn_Fire.gameObject.SetActive(false);
                
        Btn_DekaronGive.gameObject.SetActive(false);          
        Sprite_DekaronGround.gameObject.SetActive(false);
        Label_DekaronResult.text = string.Empty;            
        Label_DekaronOtherID.text  = string.Empty;          
        Label_DekaronVS.text     = string.Empty;            
        Label_DekaronSelfID.text = string.Empty;
        Mail_Dekaron.SetActive(false);
        
        
        Btn_Revenge.gameObject.SetActive(false);
        Mail_Plunder.SetActive(false);
       
        
        Btn_HelpIgnore.gameObject.SetActive(false);
        Btn_HelpAgree.gameObject.SetActive(false);
        Mail_SeekHelp.SetActive(false);
       
        Btn_Receive.gameObject.SetActive(false);
        Btn_Thank.gameObject.SetActive(false);
        Mail_Give.SetActive(false);
        
        Btn_FriendIgnore.gameObject.SetActive(false);
        Btn_FriendAgree.gameObject.SetActive(false);
        Mail_AddFriends.SetActive(false);
       
        Label_Hint.text = string.Empty;
        HintInfo.gameObject.SetActive(false);
        
        //====================
        Label_FileTitle.text = string.Empty;
        // Only the number and icon are cleared. The slot objects stay so ShowSingleMail can refill
        // them.
        foreach(GameObject go in FileItemList)
        {
            go.transform.FindChild("Label_FileItemNum").GetComponent<UILabel>().text = string.Empty;
            go.transform.FindChild("Sprite_FileItemIcon").gameObject.SetActive(false);
            
        }  
        if(mMailContentList == null)
	    {	
	       mMailContentList = new List<UILabel>();	       	       
	    }
	    // The clones are separate scene objects, so they are destroyed here as well as being
	    // removed from the list.
	    foreach( UILabel item in mMailContentList)
	    {	        
	        GameObject.Destroy(item.gameObject);
	    }
	    mMailContentList.Clear();
        Mail_File.SetActive(false);
        
     
        // CloseSingleMail relies on this step to close the panel.
        Panel_Content.gameObject.SetActive(false);
    }
    
    //######################
    private void ReSetMailContentInfo(string vContent)
    {
       // Set before any clone is made, so the clones copy this height from the template.
       Label_MailContent.height = mContentHeight;
       // Empty content creates no labels at all, not even an empty remainder label.
       if(string.IsNullOrEmpty(vContent))
       {
           return;
       }
       int pos1 = 0;   //[@+]
       int pos2 = 0;   //[@-]
       int curPosY = 0;
       
       if(mMailContentList == null)
	    {	
	       mMailContentList = new List<UILabel>();	       	       
	    }
	   mMailContentList.Clear();
       // Each pass splits off the text before the next "[@+]" marker and one link up to "[@-]",
       // then continues with the rest. Example "ab[@+]url[@-]cd": label "ab", link "url", then
       // "cd" is left for the remainder label.
       while(vContent.IndexOf("[@+]") != -1)
       {
            pos1 = vContent.IndexOf("[@+]");
            string sFront = vContent.Substring(0, pos1);    //没有进行设置为URL的前面一段字符串   
            // When the marker is at index 0, sFront is empty and vContent already starts with
            // "[@+]", so no front label is needed and nothing is cut.
            if(!string.IsNullOrEmpty(sFront))
            {
                UILabel newLabelFront = Instantiate(Label_MailContent) as UILabel;
                newLabelFront.transform.parent = Label_MailContent.transform.parent;
                newLabelFront.transform.localScale = Vector3.one;
                // Each label sits at x -250 and one printed height below the previous one. With
                // heights of 20, labels land at y -10, -30, -50.
                newLabelFront.transform.localPosition = new Vector3(-250, -10 - curPosY, 0);
                newLabelFront.text = sFront;
                
                vContent = vContent.Substring(pos1);            //去掉[@+]之前内容
                // curPosY accumulates printed heights, and each next label is placed by
                // subtracting it.
                curPosY += (int)(newLabelFront.printedSize.y);
                mMailContentList.Add(newLabelFront);               
            }
            
           
            UILabel newLabel = Instantiate(Label_MailContent) as UILabel;
            newLabel.transform.parent = Label_MailContent.transform.parent;
            newLabel.transform.localScale = Vector3.one;
            newLabel.transform.localPosition = new Vector3(-250, -10 - curPosY, 0);
            
            
            pos2 = vContent.IndexOf("[@-]");
            // "[@+]" is 4 characters long, so the link text starts at index 4 and runs up to
            // "[@-]". For "[@+]abc[@-]xyz", pos2 is 7 and linkText is "abc".
            string linkText = vContent.Substring(4, pos2 - 4);   //距离[@+]距离为4 
            newLabel.text = linkText;
            
          
            // Drops everything up to and including "[@-]" (4 characters). In the example,
            // "[@+]url[@-]cd" becomes "cd".
            vContent = vContent.Substring(vContent.IndexOf("[@-]") + 4);
            curPosY += (int)(newLabel.printedSize.y);
            //===添加内容点击自动开启网页事件===
            newLabel.gameObject.AddComponent("BoxCollider");	
		    newLabel.gameObject.AddComponent("UIButton");	
		    
		    BoxCollider linkCollider = newLabel.gameObject.GetComponent<BoxCollider>(); 
		    linkCollider.size =  new Vector3(newLabel.printedSize.x, newLabel.printedSize.y, 0f);
		    // The collider matches the printed text size and is centered half a width right and
		    // half a height down from the label's origin.
		    linkCollider.center =  new Vector3(newLabel.printedSize.x / 2, -newLabel.printedSize.y / 2, 0f);
		    UIButton uiButton = newLabel.gameObject.GetComponent<UIButton>();
		    // The delegate is bound by method name, and parameters[0] carries the link text into
		    // ClickEvent_OpenURL as vURL.
		    EventDelegate onClickEvent = new EventDelegate(this, "ClickEvent_OpenURL");
		    onClickEvent.parameters[0] = new EventDelegate.Parameter(linkText);

		    uiButton.onClick.Add(onClickEvent);		    		    
		    //===添加内容点击自动开启网页事件===
		    
		    mMailContentList.Add(newLabel);	    
            
       }
       
       // Always added once content is non-empty, even when nothing follows the last link, in which
       // case its text is empty.
       UILabel newLabelRemain = Instantiate(Label_MailContent) as UILabel;
       newLabelRemain.transform.parent = Label_MailContent.transform.parent;
       newLabelRemain.transform.localScale = Vector3.one;
       newLabelRemain.transform.localPosition = new Vector3(-250, -10 - curPosY, 0);
       
       newLabelRemain.text = vContent;
       
       
       mMailContentList.Add(newLabelRemain);
       
       
       
       
   }
    
   //======现实具体邮箱信息========
    public void ShowSingleMail(SingleMailUI singleMail)
    {
        // Order matters: reset the panel, let the type handler choose the height and blocks, lay
        // out the body with that height, then fill attachments and mark the mail as read.
        HideSingleMail();
        
        Panel_Content.gameObject.SetActive(true);
        
        curMail       = singleMail;
        // Reset here so a taller height chosen for the previous mail doesn't carry over. The type
        // handlers below may raise it before ReSetMailContentInfo reads it.
        mContentHeight = CONTENT_HEIGHT_MIN;
        
        // Types without their own case, including the broadcast type, fall through to
        // ShowMailInfo_Common.
        switch((EMailType)curMail.Data.smiType)
        {
            case EMailType.emtGift:
               ShowMailInfo_Gift(curMail.Data);
               
               break;
               
            case EMailType.emtDekaron:
               ShowMailInfo_Dekaron(curMail.Data);
               
               break;
               
            case EMailType.emtDekaronResult:
               ShowMailInfo_Dekaron_Result(curMail.Data);
               
               break;
               
            case EMailType.emtPlunder:
               ShowMailInfo_Plunder(curMail.Data);
               
               break;
               
            case EMailType.emtSeekHelp:
               ShowMailInfo_SeekHelp(curMail.Data);
               
               break;
               
            case EMailType.emtGive:
               ShowMailInfo_Give(curMail.Data);
               
               break;
               
            case EMailType.emtAddFriends:
               ShowMailInfo_AddFriends(curMail.Data);
               
               break;
               
            default:
               
               ShowMailInfo_Common(curMail.Data);
               break;
                
        }
        
        //显示内容详细数据
        ReSetMailContentInfo( curMail.Data.SmiContentFormat);
        
        //显示附件信息
        Fixed attachments = curMail.Data.attachments;
        // The next free attachment slot. Pumpkin, tomato and each prop take one slot in that
        // order.
        int itemIndex = 0;
        // Null attachments leave every slot empty and Mail_File hidden.
        if(attachments != null)
        {
	        if (attachments.pumpkin > 0)
	        {	
	            FileItemList[itemIndex].transform.FindChild("Label_FileItemNum").GetComponent<UILabel>().text = string.Empty + attachments.pumpkin;
	            UISprite itemSprite = FileItemList[itemIndex].transform.FindChild("Sprite_FileItemIcon").GetComponent<UISprite>();
	            itemSprite.spriteName = "dj_pumpkin";
	            itemSprite.gameObject.SetActive(true);
	            itemIndex ++;
	        }
	            
	        if (attachments.tomato > 0)
	        {	
	            FileItemList[itemIndex].transform.FindChild("Label_FileItemNum").GetComponent<UILabel>().text = string.Empty + attachments.tomato;
	            UISprite itemSprite = FileItemList[itemIndex].transform.FindChild("Sprite_FileItemIcon").GetComponent<UISprite>();
	            itemSprite.spriteName = "dj_tomato";
	            itemSprite.gameObject.SetActive(true);
	            itemIndex ++;
	        }
	            
	        // A null prop array counts as zero props.
	        int itemNumber = attachments.prop != null ? attachments.prop.Length : 0;
	         
	        if(itemNumber > 0)
	        {
	            // Each prop with an id above 0 takes the next slot. Props with id 0 or below are
	            // skipped.
	            for(int i = 0; i < attachments.prop.Length; i ++)
	            {
	               int id =  attachments.prop[i].id;
	               if(id <= 0)
	                   continue;
	               FileItemList[itemIndex].transform.FindChild("Label_FileItemNum").GetComponent<UILabel>().text = string.Empty + attachments.prop[i].num;
                   UISprite itemSprite = FileItemList[itemIndex].transform.FindChild("Sprite_FileItemIcon").GetComponent<UISprite>();
                   // The slot icon comes from the prop table entry for this id.
                   itemSprite.spriteName = DataManager.instance.getPropbyID(id).item_icon;
                   itemSprite.gameObject.SetActive(true);
	               itemIndex ++;
	            }
	        }
	    }          
	        // Shown only when at least one slot was filled. Attachments that are all zero or have
	        // invalid ids leave it hidden.
	        if(itemIndex > 0)
	        {
	            Mail_File.SetActive(true);
	        }
	        
	        // The first view sets smiStatus to 1 and redraws the list row through ShowData. On
	        // later views it is already 1, so this step is skipped.
	        if(curMail.Data.smiStatus != 1)
	        {
	           curMail.Data.smiStatus = 1;
	           curMail.ShowData();
	        }
	       

        
    }
    
    //播报邮件 邮件类型=1
   private void ShowMailInfo_Common(SingleMailInfo vInfo)
   {
      // Raises the body height, since common mails show no type block or action buttons.
      mContentHeight = CONTENT_HEIGHT_MAX;
      
      Label_MailSend.text = string.Empty;
   }
   
   
   //礼包邮件 邮件类型=2
   private void ShowMailInfo_Gift(SingleMailInfo vInfo)
   {
        Label_FileTitle.text = "大礼包";
        // The button is shown only in the initial state. Once gifted, a hint replaces it, and any
        // other state shows neither.
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                Btn_Gift.gameObject.SetActive(true);
                      
                break;
            
            case EMailFunction.emfGifted:
                ShowDisableBtn("已领取");
                break;            
            
        }
        Mail_Gift.SetActive(true);
   }
   
    //决战邮件   邮件类型=3
    private void ShowMailInfo_Dekaron(SingleMailInfo vInfo)
    {
        // SmiContent must be JSON with an integer challenge_integral, which is shown on the
        // opponent side.
        JsonData challenge = JsonMapper.ToObject(vInfo.SmiContent);
        int challenge_integral = (int)challenge["challenge_integral"];
        
        Btn_Fire.gameObject.SetActive(true);
        
        DekaronResult_obj.SetActive(false);
        Label_DekaronOtherID.text = string.Empty + challenge_integral;
        Label_DekaronVS.text = "[ff0000]VS";
        Label_DekaronSelfID.text = "[ff0000]" + "等待应战";
        Sprite_DekaronGround.gameObject.SetActive(true);
        
        Mail_Dekaron.SetActive(true);
    }
    
    //决战结果邮件   邮件类型=4
    private void ShowMailInfo_Dekaron_Result(SingleMailInfo vInfo)
    {
        JsonData dekaronResult = JsonMapper.ToObject(vInfo.SmiContent);
        int playerid = (int)dekaronResult["playerid"];
        int challenge_integral = (int)dekaronResult["challenge_integral"];
        int revenge_integral = (int)dekaronResult["revenge_integral"];
        // Shows revenge_integral when the result's playerid is not the local player, otherwise
        // challenge_integral. The emfInit case below replaces this with a waiting text.
        string str = string.Format("[ffffff]{0}", playerid != Player.ID ? revenge_integral : challenge_integral);
        
        DekaronResult_obj.SetActive(false);
           
        
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                             
                Btn_Fire.gameObject.SetActive(true);
                str = "[ff0000]" + "等待应战";
                               
                break;
            
            case EMailFunction.emfFired:
                ShowDisableBtn("已应战");                               
                break;
                
            case EMailFunction.emfDekaronVictory:
                
                                
                // Victory and defeat use the same result marker, placed on opposite sides at x 230
                // and x -230.
                DekaronResult_obj.transform.localPosition = new Vector3(230f, 40f, 0f);
                DekaronResult_obj.SetActive(true);
                
                Label_FileTitle.text = "胜利奖品";
                Btn_DekaronGive.gameObject.SetActive(true);
                break;
                
            case EMailFunction.emfDekaronVictoryed:               
                
                DekaronResult_obj.transform.localPosition = new Vector3(230f, 40f, 0f);
                DekaronResult_obj.SetActive(true);
                
                Label_FileTitle.text = "胜利奖品";
                
                ShowDisableBtn("已领取");
                
                break;            
            
            case EMailFunction.emfDekaronFail:
                 DekaronResult_obj.transform.localPosition = new Vector3(-230f, 40f, 0f);
                 DekaronResult_obj.SetActive(true);
                 
                 
                 Label_FileTitle.text = "胜利奖品";
                 break;
            
        }
        
        // The opponent side uses the opposite pick, comparing the sender id with playerid. When
        // the sender is not playerid it shows revenge_integral.
        Label_DekaronOtherID.text = string.Empty +  ( vInfo.smiSendID != playerid? revenge_integral : challenge_integral);
        Label_DekaronVS.text = "[ff0000]VS";
        Label_DekaronSelfID.text = str;
        
        Sprite_DekaronGround.gameObject.SetActive(true);
        
       
        
        Mail_Dekaron.SetActive(true);
    }
    
    //复仇邮件   邮件类型=5
    private void ShowMailInfo_Plunder(SingleMailInfo vInfo)
    {
        // The emfPlunderResult state shows the block with no button and no hint.
        Label_FileTitle.text = "损失道具";
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                Btn_Revenge.gameObject.SetActive(true);
                               
                break;
            
            case EMailFunction.emfPlunderRevenged:
                ShowDisableBtn("已复仇");
                               
                break;
                
            case EMailFunction.emfPlunderResult:
                               
                break;            
            
        }
        Mail_Plunder.SetActive(true);
    }
    
    //索要道具邮件 邮件类型=6
    private void ShowMailInfo_SeekHelp(SingleMailInfo vInfo)
    {
        // The initial state offers both agree and ignore, and each later state shows its own hint
        // text.
        Label_FileTitle.text = "索要道具";
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                Btn_HelpAgree.gameObject.SetActive(true);
                Btn_HelpIgnore.gameObject.SetActive(true);
                               
                break;
            
            case EMailFunction.emfHelpAgreed:
                ShowDisableBtn("已赠送");
                               
                break;
                
            case EMailFunction.emfHelpIgnored:
                ShowDisableBtn("已忽略");
                               
                break;
            
        }
        Mail_SeekHelp.SetActive(true);
    }
    
    //好友赠送邮件 邮件类型=7
    private void ShowMailInfo_Give(SingleMailInfo vInfo)
    {
        // Three steps: Receive in the initial state, Thank after receiving, then a hint once
        // thanked.
        Label_FileTitle.text = "好友心意";
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                Btn_Receive.gameObject.SetActive(true);
                               
                break;
            
            case EMailFunction.emfReceived:
                Btn_Thank.gameObject.SetActive(true);
                               
                break;
                
            case EMailFunction.emfThanked:
                ShowDisableBtn("已答谢");
                               
                break;
            
        }
        Mail_Give.SetActive(true);
    }
    
    //好友请求处理 邮件类型=8 
    private void ShowMailInfo_AddFriends(SingleMailInfo vInfo)
    {
        // Friend requests use the taller body height, like common mails.
        mContentHeight = CONTENT_HEIGHT_MAX;
        switch((EMailFunction)vInfo.smiFunction)
        {
            case EMailFunction.emfInit:
                Btn_FriendAgree.gameObject.SetActive(true);
                Btn_FriendIgnore.gameObject.SetActive(true);
                               
                break;
            
            case EMailFunction.emfAddAgreed:
                ShowDisableBtn("已同意");
                               
                break;
                
            case EMailFunction.emfAddIgnored:
                ShowDisableBtn("已忽略");
                               
                break;
            
        }
        Mail_AddFriends.SetActive(true);
    }
    
    private void ShowDisableBtn(string vHintInfo)
    {
        // An empty hint leaves HintInfo hidden.
        if (string.IsNullOrEmpty(vHintInfo))
        {
            return;
        }
        Label_Hint.text = vHintInfo;
        HintInfo.gameObject.SetActive(true);
    }
    
    //####################
    private void ClickEvent_Gift()
    {
        // Opens GetGiftUI with the mail's attachments. OnGetGift runs when that UI calls ckFun.
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        Debuger.Log("ClickEvent_Gift");
        GameObject go =  UIController.Instance.ShowTopUI("UI/GetGiftUI");
        GetGiftUI getUI = go.GetComponent<GetGiftUI>();
        getUI.Gift = curMail.Data.attachments;
        getUI.ckFun = OnGetGift;
        
    }
    
    private void OnGetGift()
    {
        // Moving to the gifted state and redrawing swaps the gift button for the hint.
        curMail.Data.smiFunction = (int)EMailFunction.emfGifted;
        ShowSingleMail(curMail);
    }
    
    private void ClickEvent_Fire()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        Debuger.Log("ClickEvent_Fire");
        // Starts a challenge battle against the sender only when the network is available.
        // Otherwise it shows an alert and the mail is unchanged.
        if (Util.NetAvailable)
        {
            GameController.Instance.EnterBattle(battleEnum.Challenge, curMail.Data.smiSendID, curMail.Data);
        }
        else 
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");
        }
        
    }
    
    private void ClickEvent_DekaronGive()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
         Debug.LogWarning("ClickEvent_DekaronGive");
        
         GameObject go =  UIController.Instance.ShowTopUI("UI/GetGiftUI");
         GetGiftUI getUI = go.GetComponent<GetGiftUI>();
         getUI.Gift = curMail.Data.attachments;
         getUI.ckFun = OnGetDekaronGive;
    }
    
    private void OnGetDekaronGive()
    {
         // After the victory reward is collected, the redraw shows the collected hint instead of
         // Btn_DekaronGive.
         curMail.Data.smiFunction = (int)EMailFunction.emfDekaronVictoryed;
         ShowSingleMail(curMail);   
    }
    
    private void ClickEvent_Revenge()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        Debug.LogWarning("ClickEvent_Revenge");
        if (Util.NetAvailable)
        {
            // Same network check as ClickEvent_Fire, but it starts a revenge battle.
            GameController.Instance.EnterBattle(battleEnum.Revenge, curMail.Data.smiSendID, curMail.Data);
        }
        else 
        {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");;
        }
    }
    
    private void ClickEvent_HelpIgnore()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
       Debug.LogWarning("ClickEvent_HelpIgnore");       
       // Ignoring is local: smiFunction changes and the redraw shows the ignored hint. The server
       // hears of it only through readMail when the mail is closed.
       curMail.Data.smiFunction = (int)EMailFunction.emfHelpIgnored;
       ShowSingleMail(curMail);
    }
    
    private void ClickEvent_HelpAgree()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND); 
        
        Debug.LogWarning("ClickEvent_HelpAgree");
       
        // Only the first prop in the attachments is paid, with a count of 1. OnPayProp continues
        // once PayProp calls back.
        Prop p = DataManager.instance.getPropbyID(curMail.Data.attachments.prop[0].id);
        GameController.Instance.PayProp(p, new Callback(OnPayProp), 1);
        
        
        
    }
    
    private void OnPayProp()
    {
        // The give request is sent without waiting for its reply. The mail is marked as agreed
        // right away, and OnGiveCall only reports the result.
        GameController.Instance.GameNet.giveCall(OnGiveCall, curMail.Data.smiSendID
            , curMail.Data.attachments.prop[0].id, 1);
        curMail.Data.smiFunction = (int)EMailFunction.emfHelpAgreed;
        ShowSingleMail(curMail); 
    }
    
    private void OnGiveCall(bool succ)
    {
        // Only reports the result. The mail's state was already changed in OnPayProp.
        UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", succ ? "赠送成功!" : "赠送失败!");
    }
    
    private void ClickEvent_Receive()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
         Debug.LogWarning("ClickEvent_Receive");
        
         GameObject go =  UIController.Instance.ShowTopUI("UI/GetGiftUI");
         GetGiftUI getUI = go.GetComponent<GetGiftUI>();
         getUI.Gift = curMail.Data.attachments;
         getUI.ckFun = OnGetReceiveGift;
    }
    
    private void OnGetReceiveGift()
    {
         // Moves the give mail to the received state, so the redraw shows Btn_Thank.
         curMail.Data.smiFunction = (int)EMailFunction.emfReceived;
         ShowSingleMail(curMail); 
    }
    
    private void ClickEvent_Thank()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
       Debug.LogWarning("ClickEvent_Thank");        
       // Thanking only changes local state and then shows a success alert. Nothing is sent from
       // this method.
       curMail.Data.smiFunction = (int)EMailFunction.emfThanked;
       ShowSingleMail(curMail);
       
       UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "答谢成功!");
    }
    
    private void ClickEvent_FriendAgree()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
       if (Util.NetAvailable)
       {
            // The last argument is 1 to accept. ClickEvent_FriendIgnore sends 0 for the same mail
            // id.
            GameController.Instance.GameNet.sureAddFriendCall(OnAddFriend, curMail.Data.smiID, 1);
       }
       else 
       {
            UIController.Instance.ShowAlertUI("UI/NotNetworkUI", "网络连接失败");;
       }
       
    }
    
    private void ClickEvent_FriendIgnore()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
       // Sends the ignore without the network check that ClickEvent_FriendAgree makes. The reply
       // is handled by the same OnAddFriend.
       GameController.Instance.GameNet.sureAddFriendCall(OnAddFriend, curMail.Data.smiID, 0);
    }
    
    private void OnAddFriend(bool succ, rqback_sureAddFriend rqback)
    {
        // On failure the mail stays open and unchanged. An alert appears only when the reply has
        // errno 16, and every other failure is silent.
        if (!succ)
        {
            if (rqback != null)
            {
                if (rqback.errno == 16)
                {
                    UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "好友请求已经过期!");
                }
            }
            return;
        }
        // A successful accept or ignore removes the request mail. ShowMailList then runs a second
        // time, after the call inside DeleteCurMail.
        DeleteCurMail();
        ShowMailList();
    }
    
    private void DeleteCurMail()
    {
        // Set before CloseSingleMail so that readMail reports status 2 for this mail.
        curMail.Data.smiStatus = 2;
        CloseSingleMail();
        // Removes the mail from the shared store, so the rebuilt list no longer contains it.
        MailDataClass.Instance.DeleteSingleMailInfo(curMail.Data.smiID);
        // Cleared last, because CloseSingleMail and DeleteSingleMailInfo both still read
        // curMail.Data.
        curMail = null;
        ShowMailList();
    }
    
    private void CloseSingleMail()
    {
        // IsWaiting is cleared before the readMail request is sent.
        BaseNetWork.IsWaiting = false;
        // Sends the mail's current status and function with a null callback, so no reply is
        // handled here.
        GameController.Instance.GameNet.readMail(null, curMail.Data.smiID, curMail.Data.smiStatus, curMail.Data.smiFunction);
        HideSingleMail();
    }
    
    public void ClickEvent_Back()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        // Leaves the mailbox for the main screen. Whatever the mail panel shows stays unreported
        // until the component is disabled, at which point OnDisable saves locally.
        UIController.Instance.ShowMainUI();
    }
    
    private void ClickEvent_Close()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        // Closing reports the open mail through readMail and hides the detail panel, while the
        // list stays as it is.
        CloseSingleMail();
    }
    
    private void ClickEvent_OpenURL(string vURL)
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        
        // The link text is trimmed and must form an absolute http or https URI. Anything else does
        // nothing apart from the click sound.
        if (string.IsNullOrEmpty(vURL))
        {
            return;
        }
        System.Uri uri;
        if (!System.Uri.TryCreate(vURL.Trim(), System.UriKind.Absolute, out uri))
        {
            return;
        }
        if (uri.Scheme != System.Uri.UriSchemeHttp && uri.Scheme != System.Uri.UriSchemeHttps)
        {
            return;
        }
        // Hands the normalized absolute URI to the operating system to open.
        System.Diagnostics.Process.Start(uri.AbsoluteUri);
    }
}
