/*
 * Holds the pause screen's quit and continue buttons, with no behaviour.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

public UIButton quitGameBt;
public UIButton continueGameBt;

}
