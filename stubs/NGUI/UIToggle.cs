// Stands in for NGUI's UIToggle: a checkbox/tab state; before Start, value writes startsActive.
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public bool startsActive;
	bool mIsActive;
	bool mStarted;

	public bool value {
		get { return mStarted ? mIsActive : startsActive; }
		set { if (mStarted) mIsActive = value; else startsActive = value; }
	}

	void Start() {
		mStarted = true;
		mIsActive = startsActive;
	}
}
