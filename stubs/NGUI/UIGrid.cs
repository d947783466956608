// Stands in for NGUI's UIGrid: lays its children out in fixed-size cells, left to right then down.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool hideInactive = false;

	public List<Transform> GetChildList() {
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		return list;
	}

	public void AddChild(Transform trans) {
		trans.parent = transform;
		Reposition();
	}

	public void Reposition() {
		int x = 0, y = 0;
		foreach (Transform t in GetChildList()) {
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}
