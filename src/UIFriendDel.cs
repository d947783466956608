/*
 * Delete control that passes delObj to the handler set through AddEvent when clicked.
 */
using UnityEngine;

public class UIFriendDel : MonoBehaviour {

    public DelegateFunction OnDelClick;
    public GameObject delObj;
	void Start () {
	
	}
	
	void Update () {
	
	}

    public void AddEvent(DelegateFunction fun)
    {
        OnDelClick = fun;
    }

    void OnClick()
    {
        // Nothing happens unless both a handler and a target object are set.
        if (OnDelClick != null)
        {
            if (delObj != null)
            {
                OnDelClick(delObj);
            }
        }
    }
}
