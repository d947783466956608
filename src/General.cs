/*
 * Notifies GameController that the game has been entered when this object starts.
 */
using UnityEngine;
using pumpkin_common;

public class General : MonoBehaviour {

	void Start () 
    {
        GameController.Instance.OnEnterGame();
	}
}
