// Stand-in for UnityEngine.Random: one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static float value { get { return (float)rng.NextDouble(); } }

		// Max is exclusive; an empty range gives min, as in Unity.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
