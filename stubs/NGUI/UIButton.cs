// Stands in for NGUI's UIButton, with the project's tutorial-guide additions.
using System.Collections.Generic;

public class UIButton : UIButtonColor {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	// Project additions: which guide (GuideType) this button belongs to, the guide steps at which it is
	// pointed at, and the Player.isNew step below which MainUI skips its badge.
	public int guideType;
	public List<int> guides = new List<int>();
	public int controllGuide;

	// Sent by UICamera on a tap.
	void OnClick() {
		if (enabled) EventDelegate.Execute(onClick);
	}

	// Shows the tutorial finger on this button when the saved step of its guide is one of guides.
	public void IniGuidState() {
		if (FingerController.instance != null && guides.Contains(Util.getGuideValue(guideType))) FingerController.instance.ShowFinger(gameObject);
	}

	// Simulated tap.
	public void Excute() {
		OnClick();
	}
}
