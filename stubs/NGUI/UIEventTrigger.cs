// Stands in for NGUI's UIEventTrigger (tap only), with the project's tutorial-guide additions.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public int guideType;
	public List<int> guides = new List<int>();

	// Sent by UICamera on a tap.
	void OnClick() {
		EventDelegate.Execute(onClick);
	}

	// Shows the tutorial finger on this object when the saved step of its guide is one of guides.
	public void IniGuidState() {
		if (FingerController.instance != null && guides.Contains(Util.getGuideValue(guideType))) FingerController.instance.ShowFinger(gameObject);
	}
}
