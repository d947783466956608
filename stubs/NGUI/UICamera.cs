// Stands in for NGUI's UICamera: the UI event camera (taps reach objects as OnClick messages).
using UnityEngine;

public class UICamera : MonoBehaviour {
}
