// Stands in for the Junfine.Debuger log helper: Unity logging that can be switched off.
using UnityEngine;

namespace Junfine.Debuger {
	public class Debuger {
		public static bool enableLog = true;

		// The message is logged as is, never used as a format string (it may hold raw JSON).
		public static void Log(string message) {
			if (enableLog) Debug.Log(message);
		}

		public static void LogError(string message) {
			if (enableLog) Debug.LogError(message);
		}
	}
}
