// Stand-in for UnityEngine.StaticBatchingUtility: batching only affects drawing, so Combine does nothing here.
namespace UnityEngine
{
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
