// Stand-in for UnityEngine.Screen: a fixed 640x1136 portrait phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}
}
