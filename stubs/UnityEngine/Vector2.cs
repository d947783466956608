// Stand-in for UnityEngine.Vector2 (Unity 4 API subset).
using System;

namespace UnityEngine
{
	/// <summary>
	/// With no ToString override, printing gives the type name, where Unity prints the coordinates.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public void Normalize()
		{
			float m = magnitude;
			this = m > 1E-05f ? new Vector2(x / m, y / m) : zero;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}
}
