// Stands in for NGUI's UIRect: the base of every widget.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
}
