// Stand-in for UnityEngine.Camera: nothing is drawn; screen and world points map through an unrotated
// orthographic view of orthographicSize half-height centred on the camera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width * 0.5f + d.x / UnitsPerPixel, Screen.height * 0.5f + d.y / UnitsPerPixel, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
				c.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + position.z);
		}
	}
}
