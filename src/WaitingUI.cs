/*
 * Holds only the inspector-set Transform wSprite and has no behaviour of its own.
 */
using UnityEngine;

public class WaitingUI : MonoBehaviour
{
	public Transform wSprite;
}
