// Stands in for NGUI's UIButtonColor: the base of UIButton (its hover/press tinting is not modelled headless).
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
}
