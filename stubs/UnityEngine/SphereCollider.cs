// Stand-in for UnityEngine.SphereCollider: the radius grows with the largest scale, as in Unity.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 ax, ay, az;
				Vector3 c = ToWorld(center, out ax, out ay, out az);
				float r = radius * Mathf.Max(ax.magnitude, Mathf.Max(ay.magnitude, az.magnitude));
				return new Bounds(c, new Vector3(r, r, r) * 2f);
			}
		}
	}
}
