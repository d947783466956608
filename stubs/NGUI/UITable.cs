// Stands in for NGUI's UITable: lays its children out in columns sized by each child's widget, with padding.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour {
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	public List<Transform> GetChildList() {
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		return list;
	}

	// columns 0 puts every child in one row; a column is as wide as its widest child, a row as tall as its tallest.
	public void Reposition() {
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		float[] colW = new float[cols], rowH = new float[list.Count / cols + 1];
		Vector2[] size = new Vector2[list.Count];
		for (int i = 0; i < list.Count; ++i) {
			UIWidget w = list[i].GetComponent<UIWidget>();
			size[i] = w != null ? new Vector2(w.width, w.height) : Vector2.zero;
			colW[i % cols] = Mathf.Max(colW[i % cols], size[i].x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], size[i].y);
		}
		float x = 0f, y = 0f;
		for (int i = 0; i < list.Count; ++i) {
			if (i > 0 && i % cols == 0) { x = 0f; y += rowH[i / cols - 1] + padding.y * 2f; }
			list[i].localPosition = new Vector3(x + size[i].x / 2f + padding.x, -(y + size[i].y / 2f + padding.y), list[i].localPosition.z);
			x += colW[i % cols] + padding.x * 2f;
		}
	}
}
