/*
 * On trigger contact, logs the other collider's name, calls IniLimitLanes on this object's
 * ControllerScriptCS, then deactivates this object.
 */
using UnityEngine;

public class CloseRoad : MonoBehaviour {
    private ControllerScriptCS hControllerScriptCS;
	void Start () {
        hControllerScriptCS = (ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
	}	
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collider=" + other.name);
        hControllerScriptCS.IniLimitLanes();
        this.gameObject.SetActive(false);
    }
}
