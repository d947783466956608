// Stands in for NGUI's UIDragScrollView: forwards drags on an item to its scroll view (no drags headless).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour {
}
