// Stands in for NGUI's UILabel: text with an estimated printed size (no font is loaded headless).
using UnityEngine;

public class UILabel : UIWidget {
	public int fontSize = 16;
	// Project addition: key of this label's text in the sts_config_uifont table (LabelValue).
	public string Partmer;
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Each CJK (non-ASCII) char is fontSize wide, each ASCII char half that; lines wrap at the widget width.
	public Vector2 printedSize {
		get {
			float widest = 0f;
			int lines = 0;
			foreach (string line in mText.Split('\n')) {
				float w = 0f;
				foreach (char c in line) w += c < 128 ? fontSize / 2f : fontSize;
				int n = width > 0 && w > width ? Mathf.CeilToInt(w / width) : 1;
				lines += n;
				widest = Mathf.Max(widest, n > 1 ? width : w);
			}
			return new Vector2(widest, lines * fontSize);
		}
	}
}
