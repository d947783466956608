// Stands in for the framework's ReferGameObjects component, the base of list items such as PropItem.
using UnityEngine;

public class ReferGameObjects : MonoBehaviour {
}
