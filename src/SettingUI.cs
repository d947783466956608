/*
 * Drives the settings panel. On enable, it loads the two sliders and the tips toggle from
 * DataManager and shows the player's name, ID and head image. Button clicks are routed by
 * GameObject name, and the slider callbacks and the tips toggle write straight back to
 * DataManager. On disable, a pending head-image load is stopped and PlayerPrefs is saved.
 */
using UnityEngine;
using System.Collections;
using Altelix.Debuger;

/// <summary>
/// 开始界面设置控制
/// </summary>
public class SettingUI : MonoBehaviour
{
    /// <summary>
    /// UI
    /// </summary>
    public UILabel NameLabel, IdLabel;
    public UISlider SoundSlider, MusicSlider;
    public Transform ClockBtnT;
    public UILabel ClockLabel;
    public GameObject AboutUs;
    public UILabel AboutUsLabel;
    public GameObject FeedBack;
    public UILabel FeedBackLabel;
    public UITexture HeadImg;
    public UISprite HeadImg_Nor;
    public UIButton moreGamebt;

    void Awake()
    {
        string aboutText = "示例互娱科技有限公司是国内知名的移动游戏研发、发行、运营企业，旗下产品包括：小羊肖恩：肖恩跑酷、冒险王2、你好玉米等多款休闲及动作游戏。";
        AboutUsLabel.fontSize = 32;
        moreGamebt.gameObject.SetActive(false);
        moreGamebt.gameObject.SetActive(true);
        aboutText += "\n免责申明：\n本游戏版权归示例互娱科技有限公司所有，游戏中的文字，图片等内容均为游戏版权所有者的态度和立场，炫彩互动（中国电信）对此不承担任何法律责任。";
        AboutUsLabel.fontSize = 24;
        AboutUsLabel.text = aboutText;
    }

    void OnEnable()
    {
        SoundSlider.value = DataManager.instance.BgmVolume;
        MusicSlider.value = DataManager.instance.SoundVolume;
        SetTipsState(DataManager.instance.ShowTips);

        string name = Player.nickName;
        // An empty or null nickname shows as a guest. An ID of 0 or below shows "ID:---", while
        // 1024 shows "ID:1024".
        if (string.IsNullOrEmpty(name))
        {
            name = "游客";
        }
        NameLabel.text = name;
        int id = Player.ID;
        IdLabel.text = "ID:" + (id > 0 ? "" + id : "---");

        // The custom head image is used only for a WeChat login whose image file exists on disk,
        // and the early return keeps the default sprite hidden. Every other case falls through to
        // the default sprite.
        if ("login_weixin".Equals(Channel.CurLogin))
        {
            string headImgPath = Util.weixin_headimg;
            if (System.IO.File.Exists(headImgPath))
            {
                HeadImg.gameObject.SetActive(true);
                HeadImg_Nor.gameObject.SetActive(false);
                // Started by name so that OnDisable can stop it with the same name.
                StartCoroutine("LoadHead");
                return;
            }
        }
        HeadImg_Nor.gameObject.SetActive(true);
        HeadImg.gameObject.SetActive(false);
    }

    IEnumerator LoadHead()
    {
        WWW www = new WWW("file://" + Util.weixin_headimg);
        yield return www;
        HeadImg.mainTexture = www.texture;
    }

    public void OnBtnClick(GameObject btn)
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);

        // Cases match the button GameObject names. Any other name only plays the click sound.
        switch (btn.name)
        {
            case "feedbackBtn":
                NGUITools.SetActive(FeedBack, true);
                break;
            case "aboutusBtn":
                NGUITools.SetActive(AboutUs, true);
                break;
            case "clokBtn":
                SetTipsState(!DataManager.instance.ShowTips);
                break;
            case "logOutBtn":
                GameController.Instance.Logout();
                break;
            case "returnBtn":
                OnReturnBtnClick();
                break;
            case "btn_close_us":
                NGUITools.SetActive(AboutUs, false);
                break;
            case "btn_close_fb":
                NGUITools.SetActive(FeedBack, false);
                break;
        }
    }

    public void OnSoundSliderValueChange()
    {
        Debuger.Log(SoundSlider.value);
        DataManager.instance.BgmVolume = SoundSlider.value;
    }

    public void OnMusicSliderValueChange()
    {
        DataManager.instance.SoundVolume = MusicSlider.value;
    }

    void SetTipsState(bool open)
    {
        // The knob sits at x 45 for ON and -48 for OFF, with y 5. The state is also stored in
        // DataManager, which is why the clock button flips the stored value.
        ClockLabel.text = open ? "ON" : "OFF";
        Vector3 pos = Vector3.up * 5f;
        pos.x = open ? 45 : -48;
        ClockBtnT.localPosition = pos;

        DataManager.instance.ShowTips = open;
    }

    void OnReturnBtnClick()
    {
        UIController.Instance.ShowMainUI();
    }

    void OnDisable()
    {
        StopCoroutine("LoadHead");
        // Writes PlayerPrefs to disk when the panel closes.
        PlayerPrefs.Save();
    }

    public void moreGame()
    {
        PayHelper.instance.MoreGame();
    }
}
