/*
 * Draws particle effects over the NGUI interface with its own camera. Positions are converted from
 * UI-camera world space to screen space and back into this camera's world space. Notice effects
 * and exclamation marks are pooled: one dictionary per kind maps each parent widget to its active
 * object, and hidden objects move to a queue for reuse. Each show method first sets this camera's
 * depth and orthographic size for its effect and activates the whole object, and HideUIEffect
 * clears everything and deactivates it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.nucleus.keele.assetbundlemanager;
public class UIEffectController : MonoBehaviour
{

	public static UIEffectController Instance;

	const string FX_HP = "fx_hp";

	const string FX_UI = "fx_ui";

	const string FX_LIPAO = "fx_lipao";

	const string FX_BUTTON = "fx_button";

	GameObject liPaoEffect;

	GameObject uplvlEffect;

	GameObject buttonEffect;

	Camera mCamera;

	Camera uiCamera;

	/// <summary>
	/// Hidden notice effects waiting for reuse; they stay children of this object.
	/// </summary>
	Queue<GameObject> uiEffectPool = new Queue<GameObject>();

	/// <summary>
	/// Parent widget to its active notice effect, so a parent has at most one.
	/// </summary>
	Dictionary<GameObject, GameObject> uiEffects = new Dictionary<GameObject, GameObject>();

	Queue<GameObject> emarkPool = new Queue<GameObject>();

	/// <summary>
	/// Parent widget to its active exclamation mark, which sits under that parent's transform.
	/// </summary>
	Dictionary<GameObject, GameObject> emarks = new Dictionary<GameObject, GameObject>();

	public UIEffectController(){
		Instance = this;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		mCamera = GetComponent<Camera>();
	}

	public void Init(Camera uiCamera)
	{
		this.uiCamera = uiCamera;
	}
	
	/// <summary>
	/// Sets orthographic size 250 at depth 2. If the parent already has a notice, the notice is
	/// only reactivated and keeps its old position and offsets.
	/// </summary>
	public void ShowUINotice(GameObject parent, float offset_x=0, float offset_y=-20)
	{
		mCamera.depth = 2;
		mCamera.orthographicSize = 250;

		ShowUIEffect ();

		GameObject ob = null;
		if (uiEffects.ContainsKey (parent)) {
			ob = uiEffects[parent];
			NGUITools.SetActive (ob, true);
			return;
		}
		// The z of 1 puts the effect one unit in front of this camera when the point is converted
		// back to world space.
		Vector3 point = uiCamera.WorldToScreenPoint (parent.transform.position);
		point.z = 1;
		if (uiEffectPool.Count > 0) {
			ob = uiEffectPool.Dequeue();
			Transform temp = ob.transform;
			temp.parent = gameObject.transform;
			temp.localPosition = Vector3.zero;
			temp.localRotation = Quaternion.identity;
			temp.localScale = Vector3.one;
			ob.layer = gameObject.layer;
		}
		
		if (ob == null)
		{
			ob = DataManager.instance.getFxBykey(FX_UI);
			ob = NGUITools.AddChild(gameObject, ob);
		}
		
		Transform fx = ob.transform;
		NGUITools.SetChildLayer(fx, ob.layer);
		fx.position = mCamera.ScreenToWorldPoint(point);
		Vector3 pos = fx.localPosition;
		pos.x += offset_x;
		pos.y += offset_y;
		pos.z = 1;
		fx.localPosition = pos;
		// Turns the effect -90 degrees about the x axis, the same tilt used for the other effects
		// here.
		fx.localEulerAngles = Vector3.left * 90;
		NGUITools.SetActive(fx.gameObject, true);
		uiEffects.Add (parent, fx.gameObject);
	}
	
	/// <summary>
	/// Attaches a counter badge to the parent. A pooled badge is moved under the new parent, and
	/// the offsets apply only when the badge is first placed.
	/// </summary>
	public void ShowExclamationmark(GameObject parent, int num, float offset_x=45, float offset_y=40)
	{
		GameObject emark = null;
		if (emarks.ContainsKey (parent)) {
			emark = emarks[parent];
		} else {
			if (emarkPool.Count > 0) {
				emark = emarkPool.Dequeue();
				if (emark != null)
				{
					emark.transform.parent = parent.transform;
				}
			}
			
			if (emark == null)
			{
				emark = GameController.LoadPrefab(UIController.EXCLAMATION_MARK_PATH, parent.transform, true);
			}
			emark.transform.localPosition = new Vector3(offset_x, offset_y);
			emarks.Add(parent, emark);
		}

		NGUITools.SetActive (emark, true);

		UILabel label = emark.GetComponentsInChildren<UILabel> (true) [0];
		// Counts above 99 show an ellipsis, so 150 shows the ellipsis and 7 shows "7".
		label.text = num > 99 ? "…" : "" + num;
	}

	public void HideUINotice(GameObject parent)
	{
		if (uiEffects.ContainsKey(parent)) {
			GameObject temp = uiEffects[parent];
			uiEffects.Remove(parent);
			uiEffectPool.Enqueue(temp);			
			NGUITools.SetActive (temp, false);
		}

	}

	/// <summary>
	/// Returns every active notice to the pool; the dictionary is cleared after the loop so it is
	/// not modified while being enumerated.
	/// </summary>
	void HideUINotices()
	{
		foreach (GameObject key in uiEffects.Keys) {
			GameObject temp = uiEffects[key];
			uiEffectPool.Enqueue(temp);			
			NGUITools.SetActive (temp, false);
		}
		uiEffects.Clear ();
	}

	public void HideEmark(GameObject parent){
		if (emarks.ContainsKey(parent)) {
			GameObject temp = emarks[parent];
			emarks.Remove(parent);
			emarkPool.Enqueue(temp);		
			NGUITools.SetActive (temp, false);
		}
	}

	void HideEmarks(){
		foreach (GameObject key in emarks.Keys) {
			GameObject temp = emarks[key];
			emarkPool.Enqueue(temp);		
			NGUITools.SetActive (temp, false);
		}
		emarks.Clear ();
	}

	void ShowUIEffect()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Called by UIController whenever the main or secondary screen is hidden or destroyed.
	/// </summary>
	public void HideUIEffect()
	{
		HideLiPao ();
		HideUINotices ();
		HideEmarks ();
		gameObject.SetActive (false);
	}

	public void ShowLiPao(){
		mCamera.depth = 2;
		mCamera.orthographicSize = 10;
		ShowUIEffect ();
		if (liPaoEffect == null) {
			GameObject pointEffect = DataManager.instance.getFxBykey(FX_LIPAO);
			liPaoEffect = NGUITools.AddChild(gameObject, pointEffect);
			NGUITools.SetChildLayer(liPaoEffect.transform, liPaoEffect.layer);
			liPaoEffect.transform.localEulerAngles = Vector3.left * 90;
		}
		NGUITools.SetActive (liPaoEffect, true);
	}

	public void HideLiPao(){
		if (liPaoEffect != null) {
			NGUITools.SetActive (liPaoEffect, false);
		}
	}
	
	/// <summary>
	/// Uses depth 20, above the other effects at 2, and hides itself one second later.
	/// </summary>
	public void ShowUpLvlEffect()
	{
		mCamera.orthographicSize = 80;
		mCamera.depth = 20;
		ShowUIEffect ();
		if (uplvlEffect == null) {
			GameObject pointEffect = DataManager.instance.getFxBykey(FX_HP);
			uplvlEffect = NGUITools.AddChild(gameObject, pointEffect);
			NGUITools.SetChildLayer(uplvlEffect.transform, uplvlEffect.layer);
			uplvlEffect.transform.localPosition = new Vector3 (0, 45, 0);
		}
		NGUITools.SetActive (uplvlEffect, true);
		
		Invoke ("HideUpLvlEffect", 1f);
	}

	public void HideUpLvlEffect(){
		if (uplvlEffect != null) {
			NGUITools.SetActive (uplvlEffect, false);
		}
	}

	/// <summary>
	/// A single button effect exists: any previous one is destroyed and a new one is created at the
	/// button's converted position.
	/// </summary>
	public void ShowButtonEffect(Transform t)
	{
		mCamera.depth = 2;
		mCamera.orthographicSize = 1;
		ShowUIEffect ();
		if (buttonEffect != null)
		{
			Destroy(buttonEffect);
		}
		
		buttonEffect = null;
		
		GameObject ob = DataManager.instance.getFxBykey(FX_BUTTON);
		buttonEffect = NGUITools.AddChild(gameObject, ob);
		
		NGUITools.SetChildLayer(buttonEffect.transform, buttonEffect.layer);
		buttonEffect.transform.localEulerAngles = Vector3.left * 90;
		Vector3 point = uiCamera.WorldToScreenPoint (t.position);
		point.z = 1;
		buttonEffect.transform.position = mCamera.ScreenToWorldPoint(point);
		Vector3 pos = buttonEffect.transform.localPosition;
		pos.z = 1;
		buttonEffect.transform.localPosition = pos;
		NGUITools.SetActive(buttonEffect, true);
		
	}
}
