using UnityEngine;

/// <summary>
/// 滑动输入: a mouse/touch drag of at least minSwipeDistance pixels gives one
/// SwipeDirection. It reads Input only, so it works at timeScale 0.
/// </summary>
public class SwipeControlsCS : MonoBehaviour
{
	public float minSwipeDistance = 30f;

	private Vector3 startPos;
	private bool bTouching = false;

	/// <summary>
	/// The swipe made since the last call, else Null; a drag counts once, when it first passes
	/// minSwipeDistance or when it is released.
	/// </summary>
	public SwipeDirection getSwipeDirection()
	{
		if(Input.GetMouseButtonDown(0))
		{
			startPos = Input.mousePosition;
			bTouching = true;
			return SwipeDirection.Null;
		}
		if(!bTouching)
			return SwipeDirection.Null;
		if(!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
		{
			bTouching = false;
			return SwipeDirection.Null;
		}

		Vector3 delta = Input.mousePosition - startPos;
		if(Input.GetMouseButtonUp(0))
			bTouching = false;
		if(Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y)) < minSwipeDistance)
			return SwipeDirection.Null;

		bTouching = false;
		if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			return delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		return delta.y > 0 ? SwipeDirection.Jump : SwipeDirection.Duck;
	}
}
