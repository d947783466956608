// Stands in for NGUI's UIScrollView: drag notifications; headless there is no clipped panel to scroll.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	// Nothing is ever dragged headless, so the content is always at its starting position already.
	public void ResetPosition() {
	}
}
