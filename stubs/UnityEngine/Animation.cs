// Stand-in for UnityEngine.Animation (legacy): remembers which clip plays; clips have no length here, so the
// last one played stays playing.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		string current;

		public bool Play(string animation)
		{
			current = animation;
			return true;
		}

		// Fading is visual only: the new clip takes over at once.
		public void CrossFade(string animation, float fadeLength) { current = animation; }
	}
}
