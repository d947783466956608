/*
 * Plays a pickup's idle animation and, for Music pickups, drops the item straight down onto the
 * surface below. Ini measures the drop with a raycast and sets a speed so the fall lasts a time
 * scaled by walk speed. The musicMove coroutine then moves the item there.
 */
using UnityEngine;

public class PowerupScriptCS : MonoBehaviour
{
    public PowerUps powerupType;
    private Transform powerTrans;
    public new Animation animation;
    private GameDataManager gameDataManager;

    private LayerMask mask;
    private RaycastHit hit;
    private Vector3 point;
    private float speed;
    private float defaultMusicTime = 2.5f;

    // Use this for initialization
    void Start()
    {
        gameDataManager = GameObject.Find("Player").GetComponent<GameDataManager>();
        Ini();
    }
    void OnDisable()
    {
        StopCoroutine("musicMove");
    }
    public void Ini()
    {
        if (animation)
        {
            animation.Play("idle");
        }
        if (powerupType.Equals(PowerUps.Music))
        {
            mask = 512;
            powerTrans = transform;
            defaultMusicTime = 2.5f;
            // Faster running shortens the fall: StartingWalkSpeed 10 and fCurrentWalkSpeed 20 give
            // 1.25 s instead of 2.5 s.
            defaultMusicTime = gameDataManager.StartingWalkSpeed / gameDataManager.fCurrentWalkSpeed * defaultMusicTime;
            hit = new RaycastHit();
            // If the ray hits nothing, no coroutine starts and the item stays where it is.
            if (Physics.Raycast(powerTrans.position, Vector3.down, out hit, Mathf.Infinity, mask))
            {
                speed = hit.distance / defaultMusicTime;
                point = hit.point;
                StartCoroutine("musicMove");
            }
        }
    }
    System.Collections.IEnumerator musicMove()
    {
        while (gameDataManager.isGamePaused())
        {
            yield return 0;
        }
        bool isOver = false;
        Vector3 nowVec = powerTrans.position;
        while (!isOver)
        {
            nowVec.y -= speed * Time.deltaTime;
            // Once a step passes the hit point, the item is placed exactly on it, so the fall
            // stops at the surface.
            if (nowVec.y < point.y)
            {
                nowVec = point;
                isOver = true;
            }
            powerTrans.position = nowVec;
            yield return 0;
        }
        StopCoroutine("musicMove");
        yield return 0;
    }
}
