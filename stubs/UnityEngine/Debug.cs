// Stand-in for UnityEngine.Debug: quiet unless the environment sets UNITY_LOG=1, then lines go to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly bool on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

		static void Write(string level, object message)
		{
			if (on) Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}
