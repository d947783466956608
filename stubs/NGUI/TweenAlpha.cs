// Stands in for NGUI's TweenAlpha: fades the widgets of this object and its children.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	UIWidget[] mWidgets;

	protected override void OnUpdate(float factor) {
		if (mWidgets == null) mWidgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget w in mWidgets) {
			Color c = w.color;
			c.a = Mathf.Lerp(from, to, factor);
			w.color = c;
		}
	}
}
