using UnityEngine;

public class FPS : MonoBehaviour
{
	/// <summary>
	/// 更新间隔
	/// </summary>
	public float updateInterval = 0.5F;

	private float lastInterval;
	//Frames rendered during past update interval
	private int frames = 0;
	private float fps;

	// Use this for initialization
	void Start () {
		// Real time ignores timeScale, so the readout keeps updating while paused.
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

	}

	void OnGUI()
	{
		GUILayout.Label("fps:" + fps);
	}

	void Update () {
		++frames;

		if(Time.realtimeSinceStartup > lastInterval + updateInterval)
		{
			// For example, 31 frames over 0.52 s gives about 59.6.
			fps = frames /(Time.realtimeSinceStartup - lastInterval);
			frames = 0 ;
			lastInterval = Time.realtimeSinceStartup;
		}
	}
}
