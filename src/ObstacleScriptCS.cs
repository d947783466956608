using UnityEngine;

/// <summary>
/// 障碍物: how the obstacle behaves when the runner comes near (Near_ObsCollider, DynamicObjCollider).
/// </summary>
public class ObstacleScriptCS : MonoBehaviour
{
	public ObstacleType curType;
	public MoveType moveType;
	//移动障碍物被追上的时间,0为默认4秒
	public float catchTime;

	private Transform[] parts;
	private Vector3[] partPositions;
	private Vector3[] partAngles;

	void Awake()
	{
		parts = GetComponentsInChildren<Transform>();
		partPositions = new Vector3[parts.Length];
		partAngles = new Vector3[parts.Length];
		for(int i = 0; i < parts.Length; i++)
		{
			partPositions[i] = parts[i].localPosition;
			partAngles[i] = parts[i].localEulerAngles;
		}
	}

	/// <summary>
	/// Readies a reused obstacle: its parts go back to their first pose (the pool sets the root's).
	/// </summary>
	public void Init()
	{
		for(int i = 0; i < parts.Length; i++)
		{
			if(parts[i] == transform)
				continue;
			parts[i].localPosition = partPositions[i];
			parts[i].localEulerAngles = partAngles[i];
		}
	}
}
