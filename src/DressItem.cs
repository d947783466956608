/*
 * Represents one dress-up prop in a list. Init fills the icon, price, kind and ownership from the
 * prop data and from the player's current equipment and decoration. Clicks and the ResetSelected
 * and OnBuy handlers, which receive another DressItem, clear or restore this item's selection
 * against items of its kind and pass changes up the hierarchy with SendMessageUpwards.
 */
using UnityEngine;


public class DressItem : MonoBehaviour 
{
    public UISprite iconSprite;

    public UISprite stateSprite;

    public UILabel priceLabel;



    private Prop data;
    public Prop Data
    {
        get { return data; }
    }

    private bool isHave;
    public bool IsHave
    {
        get { return isHave; }
    }

    private int propT;
    public int PropT
    {
        get { return propT; }
    }

    private bool isSelected;
    public bool IsSelected
    {
        get { return isSelected; }
        // The state sprite shows selected before owned, and an item that is neither selected nor
        // owned hides it.
        set 
        {
            isSelected = value;
            string state = string.Empty;
            if (isSelected)
            {
                state = "selected";
            }
            else if (isHave)
            {
                state = "have";
            }
            if (string.IsNullOrEmpty (state)) {
				stateSprite.gameObject.SetActive(false);
			} else {
				stateSprite.spriteName = state;
				stateSprite.gameObject.SetActive(true);
			}
        }
    }

    public void Init(Prop data)
    {
        this.data = data;
        iconSprite.spriteName = data.item_icon;

        int pumpkin, tomato, rmb;
        DataManager.instance.getPropPrice(data, out pumpkin, out tomato, out rmb);

        // tomato is the price shown. Zero or less shows the free label.
        priceLabel.text = tomato > 0 ? "" + tomato : "免费";

        // Props whose equip value is nonzero are kind 0 and all others are kind 1; ResetSelected
        // and OnBuy compare these kinds.
        propT = data.Type.character.equip != 0 ? 0 : 1;

        isHave = DataManager.instance.IsHoldProp(data.item_id);

        IsSelected = data.item_id == Player.equipment || data.item_id == Player.decoration;
    }

    public void ItemOnClick()
    {
        // The item the player currently wears stays selected when clicked again, while any other
        // selected item toggles off.
        if (isSelected)
        {
            if (data.item_id != Player.equipment && data.item_id != Player.decoration)
            {
                IsSelected = false;
            }
        }
        else
        {
            IsSelected = true;
        }
        SendMessageUpwards("OnItemClick", this, SendMessageOptions.DontRequireReceiver);
    }

    void ResetSelected(DressItem item)
    {
        if (item.data.item_id == data.item_id)
        {
            return;
        }
        // When the other item is of the other kind and unselected, ChangeItem is sent only if the
        // player wears nothing of that item's kind and this item is the one worn.
        if (item.propT != propT)
        {
            //如果是自己或者没有选中的不用做处理
            if (item.isSelected == false)
            {
                bool isSame = false;
                if (item.PropT != 0)
                {
                    //如果是装饰品
                    if (Player.decoration > 0)
                    {
                        return;
                    }
                    isSame = data.item_id == Player.equipment;
                }
                else
                {
                    if (Player.equipment > 0)
                    {
                        return;
                    }
                    isSame = data.item_id == Player.decoration;
                }
                if (isSame)
                {
                    SendMessageUpwards("ChangeItem", this, SendMessageOptions.DontRequireReceiver);
                }
            }   
        }
        else if(item.IsSelected)
        {
            // A selected item of the same kind clears this one's selection.
            if (isSelected)
            {
                IsSelected = false;
            }
        }
        else
        {
            // When the other item of the same kind is unselected, this one is reselected only if
            // it is worn, and it is then reported with SetCurItem.
            IsSelected = data.item_id == Player.equipment || data.item_id == Player.decoration;
            if (isSelected)
            {
                SendMessageUpwards("SetCurItem", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnBuy(DressItem item)
    {
        if(item.data.item_id == data.item_id)
        {
            return;
        }
        if(item.PropT == propT)
        {
            // After a purchase of the same kind, owned items recheck ownership and drop their
            // selection.
            if(isHave)
            {
                isHave = DataManager.instance.IsHoldProp(data.item_id);
                IsSelected = false;
            }
        }
    }
}
