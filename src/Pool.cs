/*
 * Keeps inactive GameObjects in lists keyed by name and reuses them for level patches, obstacles
 * and power-ups. Start prewarms one instance for each selected patch key, then calls
 * LoadFinishAction, which has no null check and so must be set before Start runs. Each get method
 * takes the first pooled object for its key, or instantiates a fresh one from SenceDataManager,
 * and tracks it in inFightObj. CollectItem deactivates an object and files it back under its name,
 * while clearPool destroys both pooled and active objects. Item and obj are scratch fields
 * overwritten by every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : MonoBehaviour {

	public Callback LoadFinishAction;
	/// <summary>
	/// Pooled, inactive objects per key; an object's name must equal its key for CollectItem to
	/// return it here.
	/// </summary>
	private Dictionary<string, List<GameObject>>list;
	/// <summary>
	/// Objects handed out and not yet collected, kept so clearPool can destroy them too.
	/// </summary>
	private List<GameObject>inFightObj;
	private SenceDataManager senceDataManager;
	private DataManager dataManager;
	private TextAsset patchConfig;
	private List<string>config;
	private GameObject Item;
	private Object obj;
	private ObstacleScriptCS itemObstacleScript;

	void Start () 
	{
		iniPoolData();
	}
	
	private void iniPoolData()
	{
		senceDataManager=GameObject.Find("_senceData").GetComponent<SenceDataManager>();
		dataManager=GameObject.Find("_data").GetComponent<DataManager>();
		list=new Dictionary<string,List<GameObject>>();

		inFightObj=new List<GameObject>();

		patchConfig=senceDataManager.PatchSortConfig;
		// Comma-separated patch keys to prewarm; entries are matched exactly as split, with no
		// trimming.
		config=new List<string>(patchConfig.text.Split(','));

		foreach(KeyValuePair<string,Object >p in senceDataManager.getAllPatch){
			// A key qualifies if it is listed in config, contains "_Start" or equals
			// "Patch_Music"; each match yields one disabled, statically batched instance.
			if(config.Contains(p.Key) || p.Key.Contains("_Start") || p.Key.Equals("Patch_Music")){
				if(!list.ContainsKey(p.Key)){
					list.Add(p.Key,new List<GameObject>());
				}
				Item=Instantiate(p.Value)as GameObject;
				Item.name=p.Key;
				StaticBatchingUtility.Combine(Item);

				Item.SetActive(false);
				list[p.Key].Add(Item);
			}

			// When Util.isNew is set, keys containing "_New" are prewarmed too, so a key meeting
			// both tests gets two instances.
			if(Util.isNew){
				if(p.Key.Contains("_New")){
					if(!list.ContainsKey(p.Key)){
						list.Add(p.Key,new List<GameObject>());
					}
					Item=Instantiate(p.Value)as GameObject;
					Item.name=p.Key;
					StaticBatchingUtility.Combine(Item);

					Item.SetActive(false);
					list[p.Key].Add(Item);
				}
			}
		}
		LoadFinishAction();
	}

	public GameObject getPatchObjectByKey(string key,float nextPatch_x)
	{
		Item=null;
		// Precondition: key must already be in list from iniPoolData, otherwise the indexer throws
		// KeyNotFoundException.
		if(list[key].Count>0){
			Item=list[key][0];
			Item.transform.localPosition=new Vector3(nextPatch_x,0,0);
			list[key].RemoveAt(0);
		}else{
			obj=senceDataManager.getPatchbyKey(key);
			if(obj==null){
				return null;
			}
			// Fresh patches are named after the key so CollectItem can later file them under it.
			Item=Instantiate (obj,new Vector3(nextPatch_x,0,0),new Quaternion())as GameObject;
			StaticBatchingUtility.Combine(Item);
            Item.name =key;
		}
		Item.SetActive(true);
		inFightObj.Add(Item);
		return Item;
	}

    public void getObstacleObjectByKey(string key,Vector3 pos,Vector3 scale,Vector3 rot,ObsParameters parameters=null)
	{
		Item=null;
		// Unlike patches, obstacle keys get an empty list on first request, so the first call for
		// a key always instantiates.
		if(!list.ContainsKey(key)){
			list.Add(key,new List<GameObject>());
		}
		if(list[key].Count>0){
			Item=list[key][0];
			Item.transform.localPosition=pos;
			Item.transform.localEulerAngles=rot;
			Item.transform.localScale=scale;
			list[key].RemoveAt(0);
			Item.SetActive(true);
            itemObstacleScript = Item.GetComponent<ObstacleScriptCS>();
            // Reused obstacles take the new parameters and are re-initialised through Init;
            // without parameters they keep their last settings.
            if(itemObstacleScript && parameters!=null)
            {
                itemObstacleScript.catchTime = parameters.catchTime;
                itemObstacleScript.curType = parameters.curType;
                itemObstacleScript.moveType = parameters.moveType;

                itemObstacleScript.Init();
            }           
		}else{
			obj=senceDataManager.getObstaclebyKey(key);
            if(obj==null)
            {
                Altelix.Debuger.Debuger.Log("key is not find :" + key);
                return;
            }
			Item=Instantiate(obj)as GameObject;
            // Named after the prefab rather than the key, so CollectItem returns it under the
            // prefab's name.
            Item.name = obj.name;
			Item.transform.parent=null;
			Item.transform.localPosition=pos;
			Item.transform.localScale=scale;
			Item.transform.localEulerAngles=rot;
			StaticBatchingUtility.Combine(Item);

            itemObstacleScript = Item.GetComponent<ObstacleScriptCS>();
            if (itemObstacleScript && parameters != null)
            {
                itemObstacleScript.catchTime = parameters.catchTime;
                itemObstacleScript.curType = parameters.curType;
                itemObstacleScript.moveType = parameters.moveType;
               
            }
		}
		inFightObj.Add(Item);

	}

	public void getPowerupObjectByKey(string key,Vector3 pos,Vector3 scale,Vector3 rot)
	{
		Item=null;
		if(!list.ContainsKey(key)){
			list.Add(key,new List<GameObject>());
		}
		if(list[key].Count>0){
			Item=list[key][0];
			Item.transform.localPosition=pos;
			Item.transform.localEulerAngles=rot;
			Item.transform.localScale=scale;
			list[key].RemoveAt(0);
			Item.SetActive(true);

			// Reused power-ups are reset through Ini before they are shown again.
			Item.GetComponent<PowerupScriptCS>().Ini();
		}else{
			obj=senceDataManager.getPowerupsbyKey(key);
			if(obj==null){
				return ;
			}
			Item=Instantiate (obj)as GameObject;
            Item.name = obj.name;
			Item.transform.parent=null;
			Item.transform.localPosition=pos;
			Item.transform.localScale=scale;
			Item.transform.localEulerAngles=rot;
			StaticBatchingUtility.Combine(Item);
		}

		inFightObj.Add(Item);
	}

	public void getFXObjectByKey(string key,Transform parent,Vector3 pos,Vector3 scale,Vector3 euler)
	{
		Item=null;
		// Effects are always instantiated fresh, parented to the given transform, and are neither
		// pooled nor tracked in inFightObj.
		obj=dataManager.getFxBykey(key);
		if(obj==null){
			return ;
		}
		Item=Instantiate (obj)as GameObject;
        Item.name = obj.name;
		Item.transform.parent=parent;
		Item.transform.localPosition=pos;
		Item.transform.localEulerAngles=euler;
		Item.transform.localScale=scale;
		StaticBatchingUtility.Combine(Item);
		Item.SetActive(true);
	}

	public void CollectItem(GameObject item)
	{
		// Inactive objects are skipped, so collecting the same object twice does not add it to its
		// list twice.
		if(!item.activeSelf){
			return;
		}
		inFightObj.Remove(item);
		item.SetActive(false);
		// An object whose name has no list is still deactivated and dropped from tracking, but not
		// kept for reuse.
		if(!list.ContainsKey(item.name)){
			return;
		}
		list[item.name].Add(item);
	}

	public void clearPool()
	{
		GameObject g;
		// Destroys every pooled and in-play object and empties both collections, so afterwards no
		// patch key remains in list.
		foreach(KeyValuePair<string, List<GameObject>>p in list){
			foreach(GameObject g1 in p.Value){
				g=g1;
				g=null;
				Destroy(g1);
			}
		}
		list.Clear();
		foreach(GameObject g1 in inFightObj){
			g=g1;
			g=null;
			Destroy(g1);
		}
		inFightObj.Clear();
	}
}
