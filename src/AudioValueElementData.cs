/*
 * Unity asset that holds a serialized list of CommonAudio entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioValueElementData : ScriptableObject
{
	public List<CommonAudio> data = new List<CommonAudio> ();
}
