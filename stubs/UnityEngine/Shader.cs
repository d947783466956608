// Stand-in for UnityEngine.Shader: a shader known by its name.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		// the player's shader of that name
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
