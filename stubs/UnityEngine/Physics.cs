// Stand-in for UnityEngine.Physics: ray and line casts against collider world boxes, and trigger/collision
// messages when boxes start or stop overlapping (Simulate runs once per FixedUpdate step).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		static HashSet<Pair> touching = new HashSet<Pair>();

		// Enabled colliders on active objects of the live scene, in tree order.
		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject root in Engine.Roots)
				Collect(root.transform, list);
			return list;
		}

		static void Collect(Transform t, List<Collider> list)
		{
			if (!t.gameObject.activeSelf)
				return;
			foreach (Collider c in t.gameObject.GetComponents<Collider>())
				if (c.enabled) list.Add(c);
			foreach (Transform child in t)
				Collect(child, list);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// Nearest box hit within maxDistance; a ray starting inside a box does not hit it (as with Unity's colliders).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero)
				return false;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				Vector3 n;
				if (HitBox(c.bounds, origin, d, out t, out n) && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		static bool HitBox(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float lo = Axis(b.min, i), hi = Axis(b.max, i), oi = Axis(o, i), di = Axis(d, i);
				if (Math.Abs(di) < 1E-09f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di, side = -1f;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; side = 1f; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = new Vector3(i == 0 ? side : 0f, i == 1 ? side : 0f, i == 2 ? side : 0f);
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0f)
				return false;
			t = tmin;
			return true;
		}

		// One FixedUpdate step: pairs whose boxes began to overlap get OnTriggerEnter (either collider a trigger) or
		// OnCollisionEnter; pairs that stopped get the Exit message. A pair that ends because one side was disabled,
		// deactivated or destroyed gets no Exit, as in Unity.
		internal static void Simulate()
		{
			List<Collider> live = LiveColliders();
			Bounds[] box = new Bounds[live.Count];
			for (int i = 0; i < box.Length; i++) box[i] = live[i].bounds;
			int[] order = new int[box.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (p, q) => box[p].min.x.CompareTo(box[q].min.x));

			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < order.Length; i++)
			{
				Bounds bi = box[order[i]];
				for (int j = i + 1; j < order.Length && box[order[j]].min.x <= bi.max.x; j++)
					if (bi.Intersects(box[order[j]]))
						now.Add(new Pair(live[order[i]], live[order[j]]));
			}

			List<KeyValuePair<string, Pair>> events = new List<KeyValuePair<string, Pair>>();
			foreach (Pair p in now)
				if (!touching.Contains(p)) events.Add(new KeyValuePair<string, Pair>("Enter", p));
			foreach (Pair p in touching)
				if (!now.Contains(p) && p.a.Live && p.b.Live) events.Add(new KeyValuePair<string, Pair>("Exit", p));
			touching = now;

			foreach (KeyValuePair<string, Pair> e in events)
			{
				Collider a = e.Value.a, b = e.Value.b;
				bool trigger = a.isTrigger || b.isTrigger;
				Send(a, b, trigger, e.Key);
				Send(b, a, trigger, e.Key);
			}
		}

		static void Send(Collider to, Collider other, bool trigger, string phase)
		{
			if (!to.Live || !other.Live)
				return;
			if (trigger)
				to.gameObject.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
			else
				to.gameObject.SendMessage("OnCollision" + phase, new Collision(other), SendMessageOptions.DontRequireReceiver);
		}
	}
}
