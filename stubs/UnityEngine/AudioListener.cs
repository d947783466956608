// Stand-in for UnityEngine.AudioListener: nothing is heard headless.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
