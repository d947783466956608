/*
 * Shows one reward row as an icon plus a count; GiftData carries the icon name and three counts,
 * and the creator of a row normally sets only one of them.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour {
    public UISprite sprite;
    public UILabel numLabel;
    
    private GiftData data;
    public GiftData Data {
        get { return this.data; }
    }
    
    public void SetData( GiftData data ) {
        this.data = data;
        this.sprite.spriteName = data.iconName;
        // Picks the first positive count in the order pumpkin, tomato, prop, so GiftData(0, 5, 0,
        // icon) shows "X5".
        int num = data.pumpkinNum > 0 ? data.pumpkinNum : ( data.tomato > 0 ? data.tomato : data.propNum );
        this.numLabel.text = "X"+num;
    }
}

public class GiftData {
    public int pumpkinNum;
    public int tomato;
    public int propNum;
    public string iconName;

    public GiftData( int pumpkinNum, int tomato, int propNum, string iconName ) {
        this.pumpkinNum = pumpkinNum;
        this.tomato = tomato;
        this.propNum = propNum;
        this.iconName = iconName;
    }
}
