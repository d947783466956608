/*
 * Shows a guide finger over a UI control and, through one shared EventDelegate, records the guide
 * step when that control is clicked. The object is kept across scene loads and is reached through
 * the static instance field.
 */
using UnityEngine;

public class FingerController : MonoBehaviour {

	public static FingerController instance;
	public GameObject finger;

	private EventDelegate eventDelegate;

	void Awake() {
		instance = this;
	}

	void Start() {
		DontDestroyOnLoad (this);
		finger.SetActive (false);

		// Bound by name to nextStep, whose single parameter is set to the clicked component before
		// each insert.
		eventDelegate = new EventDelegate(this,"nextStep");

	}

	public void ShowFinger(GameObject g) {
		finger.SetActive (true);
		finger.transform.position = g.transform.position;
		UIButton button = g.GetComponent<UIButton> ();
		if (button) {
			eventDelegate.parameters[0].value = button;
			// Inserted at index 0 so that nextStep runs before the control's own handlers, and the
			// Contains check keeps it from being added twice.
			if(!button.onClick.Contains(eventDelegate))
				button.onClick.Insert(0,eventDelegate);
		} else {
			UIEventTrigger trigger = g.GetComponent<UIEventTrigger>();
			if(trigger) {
				eventDelegate.parameters[0].value = trigger;
				if(!trigger.onClick.Contains(eventDelegate))
					trigger.onClick.Insert(0,eventDelegate);
			}
		}

	}

	void nextStep(object trigger){
		UIButton button = null;
		UIEventTrigger eventTrigger = null;
		if (trigger is UIEventTrigger) {
			eventTrigger = trigger as UIEventTrigger;
		} else if (trigger is UIButton) {
			button = trigger as UIButton;
		}
		finger.SetActive(false);

		if(button != null){
			Util.setGuideValue((GuideType)button.guideType);
			// Removes whatever handler is first, which is the inserted delegate as long as nothing
			// else has been put ahead of it.
			button.onClick.RemoveAt(0);
		}else if(eventTrigger != null){
			Util.setGuideValue((GuideType)eventTrigger.guideType);
			eventTrigger.onClick.RemoveAt(0);
		}
	}

	public void Hide() {
		finger.SetActive (false);
	}

	public bool isHide() {
		return !finger.activeSelf;
	}
}
