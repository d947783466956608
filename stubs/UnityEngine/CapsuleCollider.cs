// Stand-in for UnityEngine.CapsuleCollider (upright, along Y), bounded by the box around it.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		public override Bounds bounds
		{
			get { return BoxBounds(center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius)); }
		}
	}
}
