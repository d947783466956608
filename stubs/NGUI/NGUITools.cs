// Stands in for NGUI's NGUITools helpers used by the game.
using UnityEngine;

public static class NGUITools {
	// Activating an object whose children are all inactive activates them too (NGUI's Unity 3.5 compatibility).
	public static void SetActive(GameObject go, bool state) {
		if (!go) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t) {
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) return;
		foreach (Transform child in t) Activate(child);
	}

	// Instantiates prefab under parent, reset to the parent's origin, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetChildLayer(Transform t, int layer) {
		foreach (Transform child in t) {
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
