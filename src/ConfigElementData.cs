/*
 * Unity asset that holds a serialized list of Element entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigElementData : ScriptableObject
{
	public List<Element> data = new List<Element>();
}
