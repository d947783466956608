/*
 * Holds a camera reference for UI use, plus a holder pairing a position, a distance and an
 * optional sprite.
 */
using UnityEngine;

public class UISystem : MonoBehaviour {

	public Camera camera;
}

public class SingleRouteItemInfo
{
	public Vector3 sriiPosition;
	public float sriiDistance;
	public UISprite sriiSprite;
	
	public SingleRouteItemInfo(Vector3 vPosition,float vDistance,UISprite vSprite=null)
	{
		sriiPosition = vPosition;
		sriiDistance =vDistance;
		sriiSprite = vSprite;
	}
}
