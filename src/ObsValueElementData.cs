/*
 * Unity asset that holds a serialized list of Obstruction entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObsValueElementData : ScriptableObject
{
	public List<Obstruction> data = new List<Obstruction> ();
}
