// Stand-in for UnityEngine.LayerMask, with the project's layer table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table rather than project settings, and a name not
		/// listed gives -1, as Unity also returns.
		/// </summary>
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Ground", 9 }, { "Obstacles_lyr", 10 }, { "Powerups_lyr", 11 }, { "Walls_lyr", 12 }, { "PutItems_Collider", 13 } };

		int mask;

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.mask = intVal; return m; }
	}
}
