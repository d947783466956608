// Stands in for NGUI's UISprite: a sprite from an atlas, by name.
public class UISprite : UIBasicSprite {
	public string spriteName;
}
