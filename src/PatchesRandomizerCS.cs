using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 赛道生成: lays patches end to end along +x (the "_Start" patch, the "_New" patches in the tutorial,
/// then the Patches order, cycling) and fills each with its configured obstacles and pick-ups.
/// </summary>
public class PatchesRandomizerCS : MonoBehaviour
{
	public float patchLength = 1200f;

	private Pool pool;
	private SenceDataManager senceDataManager;
	private List<string> sortKeys;
	//Patches 顺序开始循环的位置
	private int cycleStart;
	//前一块,当前块,下一块
	private List<GameObject> patches = new List<GameObject>();
	private int currentPatch;
	private float coveredDistance;
	private float currentpatchLength;

	/// <summary>
	/// Places the first patches; called once the pool holds its patch instances.
	/// </summary>
	public void iniPatches()
	{
		pool = GameObject.Find("_pool").GetComponent<Pool>();
		senceDataManager = GameObject.Find("_senceData").GetComponent<SenceDataManager>();

		List<string> keys = new List<string>(senceDataManager.getAllPatch.Keys);
		keys.Sort(string.CompareOrdinal);
		sortKeys = new List<string>();
		sortKeys.Add(keys.Find(k => k.Contains("_Start")));
		if(Util.isNew){
			sortKeys.AddRange(keys.FindAll(k => k.Contains("_New")));
		}
		cycleStart = sortKeys.Count;
		foreach(string s in senceDataManager.PatchSortConfig.text.Split(',')){
			if(s.Trim().Length > 0){
				sortKeys.Add(s.Trim());
			}
		}

		patches.Clear();
		currentPatch = 0;
		coveredDistance = 0;
		addPatch();
		addPatch();
		currentpatchLength = patchLength;
	}

	void addPatch()
	{
		int index = patches.Count;
		string key = index < sortKeys.Count ? sortKeys[index] : sortKeys[cycleStart + (index - cycleStart) % (sortKeys.Count - cycleStart)];
		float x = index * patchLength;
		patches.Add(pool.getPatchObjectByKey(key, x));

		foreach(Element e in senceDataManager.getElementconfig(key)){
			Vector3 pos = new Vector3(x + e._position.x, e._position.y, e._position.z);
			Vector3 scale = e._scale == Vector3.zero ? Vector3.one : e._scale;
			if(senceDataManager.isExistObstacle(e.name)){
				pool.getObstacleObjectByKey(e.name, pos, scale, e._eulerAngles, e._parameters);
			}else if(senceDataManager.isExistPowerups(e.name)){
				pool.getPowerupObjectByKey(e.name, pos, scale, e._eulerAngles);
			}
		}
	}

	/// <summary>
	/// The runner has reached the end of the current patch: the one behind it goes back to the pool
	/// and a new one is laid ahead.
	/// </summary>
	public void switchNextPatch()
	{
		coveredDistance += currentpatchLength;
		if(currentPatch > 0 && patches[currentPatch - 1] != null){
			pool.CollectItem(patches[currentPatch - 1]);
		}
		currentPatch++;
		addPatch();
	}

	/// <summary>
	/// Start x of the patch the runner is on.
	/// </summary>
	public float CurrentPatchX
	{
		get { return currentPatch * patchLength; }
	}

	public float CurrentpatchLength
	{
		get { return currentpatchLength; }
	}

	public float getCoveredDistance()
	{
		return coveredDistance;
	}
}
