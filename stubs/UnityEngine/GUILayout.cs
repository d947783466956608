// Stand-in for UnityEngine.GUILayout and GUILayoutOption: nothing is drawn headless.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
