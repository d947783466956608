// Stands in for the HUDText add-on for NGUI: floating texts that stay, then rise and fade away.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour {
	// The texts on screen now, oldest first.
	public List<string> texts = new List<string>();
	List<float> mEnds = new List<float>();

	// A text stays for stayDuration seconds, then takes 3 s (the stock fade curves) to rise and fade out.
	public void Add(object obj, Color c, float stayDuration) {
		texts.Add(obj.ToString());
		mEnds.Add(Time.realtimeSinceStartup + stayDuration + 3f);
	}

	void Update() {
		for (int i = texts.Count - 1; i >= 0; --i)
			if (Time.realtimeSinceStartup >= mEnds[i]) { texts.RemoveAt(i); mEnds.RemoveAt(i); }
	}
}
