/*
 * Replaces a UILabel's text at start with the DataManager string for its Partmer key.
 */
using UnityEngine;

public class LabelValue : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UILabel label = transform.GetComponent<UILabel>();
		if(label != null && !string.IsNullOrEmpty(label.Partmer))
		{
			label.text = DataManager.instance.getUIfontKey(label.Partmer);
		}
	}
}
