/*
 * Shows one fragment cell with its held count and lets the player compound fragments into a prop
 * through the server, then updates the local counts on success.
 */
using UnityEngine;
using pumpkin_common;

public class FragmentItem : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel numLabel;
    public UILabel nameLabel;
    public UILabel descLabel;
    public BoxCollider BtnCol;

    private Fragment data;

    public Fragment Data { get { return data; } }

    public void SetData(Fragment data)
    {
        this.data = data;
        iconSprite.spriteName = data.fragment_icon;
        int held = DataManager.instance.getFragmentNum(data.id);
        numLabel.text = string.Empty + held;
        nameLabel.text = Data.name;
        descLabel.text = Data.desc;
        // Compounding is enabled only when the held count reaches fragment_num: needing 10 while
        // holding 7 disables the button and tints its widgets black.
        bool canCompound = data.fragment_num <= held;
        BtnCol.enabled = canCompound;
        foreach (var item in BtnCol.GetComponentsInChildren<UIWidget>())
        {
            item.color = canCompound ? Color.white : Color.black;
        }
    }

    public void OnCompoundsBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        GameController.Instance.GameNet.fragmentssyntheticCall(OnCompounds, data.id, 1);
    }

    void OnCompounds(bool succ)
    {

        // On success the prop is added and fragment_num fragments are consumed locally, and
        // SetData re-reads the count so the button state follows.
        if (succ)
        {
            DataManager.instance.AddProp(data.item_id, 1);
            DataManager.instance.UseFragment(data.id, data.fragment_num);
            UIEffectController.Instance.ShowButtonEffect(BtnCol.transform);
            SetData(data);
        }
        else
        {
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "合成失败", null);
        }
    }
}
