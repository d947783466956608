// Stand-in for UnityEngine.Collider: world bounds from the transform chain (position, rotation, scale up the parents).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World axis-aligned box around the shape; a bare Collider is a point at its transform.
		public virtual Bounds bounds { get { return BoxBounds(Vector3.zero, Vector3.zero); } }

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		// Carries a local point and the local axes (scaled) up through every parent into world space.
		internal Vector3 ToWorld(Vector3 local, out Vector3 ax, out Vector3 ay, out Vector3 az)
		{
			Vector3 p = local;
			ax = Vector3.right; ay = Vector3.up; az = Vector3.forward;
			for (Transform t = transform; t != null; t = t.parent)
			{
				Quaternion r = t.localRotation;
				Vector3 s = t.localScale;
				p = r * Vector3.Scale(s, p) + t.localPosition;
				ax = r * Vector3.Scale(s, ax);
				ay = r * Vector3.Scale(s, ay);
				az = r * Vector3.Scale(s, az);
			}
			return p;
		}

		internal Bounds BoxBounds(Vector3 center, Vector3 extents)
		{
			Vector3 ax, ay, az;
			Vector3 c = ToWorld(center, out ax, out ay, out az);
			Bounds b = new Bounds(c, Vector3.zero);
			b.extents = new Vector3(
				Math.Abs(ax.x) * extents.x + Math.Abs(ay.x) * extents.y + Math.Abs(az.x) * extents.z,
				Math.Abs(ax.y) * extents.x + Math.Abs(ay.y) * extents.y + Math.Abs(az.y) * extents.z,
				Math.Abs(ax.z) * extents.x + Math.Abs(ay.z) * extents.y + Math.Abs(az.z) * extents.z);
			return b;
		}
	}
}
