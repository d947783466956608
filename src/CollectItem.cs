/*
 * Marks an object as collected or shown again, stopping or restarting its optional rotation tween
 * to match, and IsCollect exposes the flag.
 */
using UnityEngine;

public class CollectItem : MonoBehaviour 
{
    private bool isCollect = false;

    private TweenRotation tweenRotation;
    // Use this for initialization
    void Start()
    {
        isCollect = false;
        tweenRotation = transform.GetComponent<TweenRotation>();
    }

    public void Collect()
    {
        isCollect = true;

        // The tween is optional, so items without one only toggle the flag.
        if (tweenRotation)
        {
            tweenRotation.enabled = false;
        }
    }

    public void Show()
    {
        isCollect = false;

        if (tweenRotation)
        {
            tweenRotation.enabled = true;
        }
    }

    public bool IsCollect
    {
        get { return isCollect; }
    }
}
