// Stand-in for UnityEngine.Renderer and SkinnedMeshRenderer: nothing is drawn; the material holds its values.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;

		// As in Unity, reading material gives this renderer its own material instance.
		public Material material
		{
			get { return instance ?? (instance = new Material { name = name + " (Instance)" }); }
			set { instance = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
