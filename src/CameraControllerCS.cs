using UnityEngine;

/// <summary>
/// 摄像机: follows the runner from behind, shakes on hits, turns around him and zooms by tweens.
/// </summary>
public class CameraControllerCS : MonoBehaviour
{
	public Vector3 offset = new Vector3(-60f, 40f, 0f);
	public float pitch = 15f;

	private Transform tPlayer;
	private Camera hCamera;
	private float defaultFieldOfView;
	private bool bFollow = false;
	private float shakeImpulse;

	private float turnY, turnFrom, turnTo, turnStart, turnDuration;
	private bool bTurning;
	private Callback turnCallback;

	private float scaleFrom, scaleTo, scaleStart, scaleDuration;
	private bool bScaling;
	private Callback scaleCallback;

	void Start()
	{
		tPlayer = GameObject.Find("Player").transform;
		hCamera = GetComponent<Camera>();
		defaultFieldOfView = hCamera.fieldOfView;
		place();
	}

	public void launchGame()
	{
		shakeImpulse = 0;
		bFollow = true;
	}

	public void setCameraShakeImpulseValue(int value)
	{
		shakeImpulse = value;
	}

	/// <summary>
	/// After delay, turns the view around the runner to angleY degrees over duration seconds.
	/// </summary>
	public void StartCameraTurnByY(float angleY, float duration, float delay, Callback callback)
	{
		turnFrom = turnY;
		turnTo = angleY;
		turnStart = Time.time + delay;
		turnDuration = duration;
		turnCallback = callback;
		bTurning = true;
	}

	/// <summary>
	/// After delay, moves the field of view to fieldOfView over duration seconds.
	/// </summary>
	public void StartCameraScale(float fieldOfView, float duration, float delay, Callback callback)
	{
		scaleFrom = hCamera.fieldOfView;
		scaleTo = fieldOfView;
		scaleStart = Time.time + delay;
		scaleDuration = duration;
		scaleCallback = callback;
		bScaling = true;
	}

	public void ResetAllCameraControl()
	{
		StartCameraTurnByY(0, 1f, 0, null);
		StartCameraScale(defaultFieldOfView, 1f, 0, null);
	}

	void LateUpdate()
	{
		if(bTurning && Time.time >= turnStart)
		{
			float t = progress(turnStart, turnDuration);
			turnY = Mathf.Lerp(turnFrom, turnTo, t);
			if(t >= 1)
			{
				bTurning = false;
				if(turnCallback != null) turnCallback();
			}
		}
		if(bScaling && Time.time >= scaleStart)
		{
			float t = progress(scaleStart, scaleDuration);
			hCamera.fieldOfView = Mathf.Lerp(scaleFrom, scaleTo, t);
			if(t >= 1)
			{
				bScaling = false;
				if(scaleCallback != null) scaleCallback();
			}
		}
		if(bFollow)
		{
			place();
		}
	}

	float progress(float start, float duration)
	{
		return duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
	}

	void place()
	{
		Vector3 shake = Vector3.zero;
		if(shakeImpulse > 0)
		{
			shake = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeImpulse * 0.5f;
			// An impulse of 5 dies out in half a second.
			shakeImpulse = Mathf.Max(0, shakeImpulse - Time.deltaTime * 10f);
		}
		transform.position = tPlayer.position + Quaternion.Euler(0, turnY, 0) * offset + shake;
		transform.eulerAngles = new Vector3(pitch, 90f + turnY, 0);
	}
}
