// Stands in for NGUI's UIBasicSprite: the fill amount of a filled sprite.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget {
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
