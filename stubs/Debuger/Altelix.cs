// Stands in for the Altelix.Debuger log helper: Unity logging of any value.
using UnityEngine;

namespace Altelix.Debuger {
	public class Debuger {
		public static void Log(object message) {
			Debug.Log(message);
		}
	}
}
