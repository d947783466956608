/*
 * Fills one leaderboard row from an rqback_Rank_result_list. SetSingleRankListItemInfo stores the
 * owning RankUI and the entry, and ShowSingleRankInfo then clears every field and writes the name,
 * head picture, level, rank number and scores. SetRankIcon runs last and swaps the rank number for
 * a sprite in the top three.
 */
using UnityEngine;

public class SingleRankUI : MonoBehaviour
{
	private const string STRING_WINTEGRAL = "积分：{0}";
	private const string STRING_SINTEGRAL = "最佳：{0}";
	private const string STRING_SDISTANCE = "距离：{0}";
	private const string STRING_ITEMINFO = "X{0}";
	private const char CHAT_NEWLINE = '\n';
	private const string RANKICON_FIRST = "lv_ico_1";
	private const string RANKICON_SECOND = "lv_ico_2";
	private const string RANKICON_THIRD = "lv_ico_3";

	private const float MAX_STRING_WIDTH = 210f;
	private const float COTOUT_STRING_WIDTH = 180;

	public UISprite bgSprite;
	public UILabel Label_Nick;
	public UISprite Sprite_Head;
	public UILabel Label_LV;
	
	public UILabel Label_Rank;
	public UISprite Sprite_RankIcon;

	public UITexture Texture_Head;

	public UILabel Label_Integral;
	public UILabel Label_SingleIntegral;

	private RankUI mRankUI;
	private rqback_Rank_result_list mRankInfo;

	/// <summary>
	/// Clears every field and hides the head sprite and the rank icon, so nothing from a previous
	/// entry on this row remains.
	/// </summary>
	private void InitSingleRankInfo()
	{
		if(this.Label_Nick != null)
		{
			this.Label_Nick.text = string.Empty;
		}

		if(this.Sprite_Head != null)
		{
			this.Sprite_Head.spriteName = string.Empty;
		}

		if(this.Label_LV != null)
		{
			this.Label_LV.text = string.Empty;
		}

		if(this.Label_Rank != null)
		{
			this.Label_Rank.text = string.Empty;
		}

		if(this.Sprite_RankIcon != null)
		{
			this.Sprite_RankIcon.spriteName = string.Empty;
		}

		if(this.Label_Integral != null)
		{
			this.Label_Integral.text = string.Empty;
		}

		if(this.Label_SingleIntegral != null)
		{
			this.Label_SingleIntegral.text = string.Empty;
		}

		this.Sprite_Head.gameObject.SetActive(false);
		this.Sprite_RankIcon.gameObject.SetActive(false);
	}

	private void SetRankIcon()
	{
		// Ranks above 3 keep the number. Ranks 3 and below clear it and show the sprite named
		// lv_ico_ plus the rank, e.g. rank 2 gives lv_ico_2.
		if(this.mRankInfo.rank > 3)
		{
			this.Sprite_RankIcon.gameObject.SetActive(false);
		}
		else
		{
			this.Label_Rank.text = string.Empty;
			this.Sprite_RankIcon.spriteName = "lv_ico_" + this.mRankInfo.rank;
			this.Sprite_RankIcon.gameObject.SetActive(true);
		}
	}

	private void ShowSingleRankInfo()
	{
		this.InitSingleRankInfo();

		string aName = this.mRankInfo.nickName;
		// The current player's row shows a fixed name and a green tint. Other rows are white and
		// fall back to ID: plus the id when the nickname is empty.
		if(this.mRankInfo.id != Player.ID)
		{
			if(string.IsNullOrEmpty(aName))
			{
				aName = "ID:" + this.mRankInfo.id;//名字显示为ID
			}

			this.bgSprite.color = Color.white;
		}
		else
		{
			aName = "我";
			this.bgSprite.color = new Color(80f / 255f, 1f, 150f / 255f);
		}

		// The name is cut by Util.GetStringValueForWidth using the widths 180 and 210.
		this.Label_Nick.text = Util.GetStringValueForWidth(Label_Nick, aName, COTOUT_STRING_WIDTH, MAX_STRING_WIDTH);

		// With no head_img, the icon_me sprite is shown; otherwise the texture is loaded by
		// GameController.SetHeadImg.
		if(string.IsNullOrEmpty(this.mRankInfo.head_img))
		{
			this.Sprite_Head.spriteName = "icon_me";//头像显示Me
			this.Sprite_Head.gameObject.SetActive(true);
			this.Texture_Head.gameObject.SetActive(false);
		}
		else
		{
			this.Sprite_Head.gameObject.SetActive(false);
			this.Texture_Head.gameObject.SetActive(true);
			GameController.Instance.SetHeadImg(this.mRankInfo.head_img, this.Texture_Head);
		}

		// The level is shown as at least 1, so a level of 0 displays 1.
		this.Label_LV.text = string.Empty + Mathf.Max(this.mRankInfo.level, 1);
		this.Label_Rank.text = mRankInfo.rank.ToString();

		this.Label_Integral.text = string.Empty + this.mRankInfo.integral;
		this.Label_SingleIntegral.text = string.Empty + this.mRankInfo.sigleintefral;

		SetRankIcon();

		// Runs after both head branches, so Sprite_Head ends up active even when the texture is
		// used.
		this.Sprite_Head.gameObject.SetActive(true);
	}

	public void SetSingleRankListItemInfo(RankUI vRankUI, rqback_Rank_result_list vInfo)
	{
		this.mRankUI = vRankUI;
		this.mRankInfo = vInfo;

		this.ShowSingleRankInfo();
	}
}
