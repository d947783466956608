// Stand-in for UnityEngine.Collision: what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider other) { collider = other; }

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
