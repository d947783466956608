using UnityEngine;

/// <summary>
/// 路径点: the centre path of the current patch, a straight line along +x from the patch start.
/// </summary>
public class CheckPointsMainCS : MonoBehaviour
{
	private PatchesRandomizerCS hPatchesRandomizerCS;
	private float fCurrentDistanceOnPath;
	private Vector3 currentDirection = Vector3.right;

	void Start()
	{
		hPatchesRandomizerCS = GetComponent<PatchesRandomizerCS>();
	}

	/// <summary>
	/// Moves forwardStep along the path; past the patch end the runner goes on to the next patch and
	/// the distance on it is returned.
	/// </summary>
	public float SetNextMidPointandRotation(float distanceOnPath, float forwardStep)
	{
		distanceOnPath += forwardStep;
		while(distanceOnPath >= hPatchesRandomizerCS.CurrentpatchLength)
		{
			distanceOnPath -= hPatchesRandomizerCS.CurrentpatchLength;
			hPatchesRandomizerCS.switchNextPatch();
		}
		fCurrentDistanceOnPath = distanceOnPath;
		return distanceOnPath;
	}

	public float getCurrentAngle()
	{
		return Mathf.Atan2(currentDirection.z, currentDirection.x) * 57.3f;
	}

	public Vector3 getCurrentDirection()
	{
		return currentDirection;
	}

	/// <summary>
	/// Centre of the path as (world x, world z).
	/// </summary>
	public Vector2 getCurrentMidPoint()
	{
		Vector3 p = new Vector3(hPatchesRandomizerCS.CurrentPatchX, 0, 0) + currentDirection * fCurrentDistanceOnPath;
		return new Vector2(p.x, p.z);
	}
}
