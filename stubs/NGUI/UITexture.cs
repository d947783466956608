// Stands in for NGUI's UITexture: a widget showing one texture.
using UnityEngine;

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}
