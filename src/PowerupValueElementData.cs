/*
 * Unity asset that holds a serialized list of Powersup entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupValueElementData : ScriptableObject
{
	public List<Powersup> data = new List<Powersup> ();
}
