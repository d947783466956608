// Stands in for the framework's UIPanelCamackTable component (a shop list layout; the game only holds a reference).
using UnityEngine;

public class UIPanelCamackTable : MonoBehaviour {
}
