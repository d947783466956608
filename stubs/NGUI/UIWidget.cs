// Stands in for NGUI's UIWidget: colour, size and visibility of a drawn element (nothing is drawn headless).
using UnityEngine;

public class UIWidget : UIRect {
	public delegate void OnDimensionsChanged();

	public Color color = Color.white;
	public OnDimensionsChanged onChange;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

	// Visible when enabled, in an active object and not fully transparent.
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && color.a > 0.001f; } }

	void SetDimensions(int w, int h) {
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (onChange != null) onChange();
	}
}
