// Stands in for NGUI's TweenScale: scales the object between `from` and `to`.
using UnityEngine;

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
