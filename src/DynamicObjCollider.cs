/*
 * Moves obstacles once they touch a large sphere collider on this object. A collision with the
 * child of a tagged obstacle that is at or ahead of this object's parent on x, and whose type is
 * not normal, starts a per-frame coroutine. The coroutine slides that obstacle along x or z until
 * it is more than 100 units behind this object. Collisions are ignored while the game is paused.
 */
using UnityEngine;
using System.Collections;

public class DynamicObjCollider : MonoBehaviour
{
	public GameDataManager gameDataManager;
	public ControllerScriptCS controllerScriptCS;
	public PatchesRandomizerCS patchesRandomizerCS;
	private gameGeneral gamegeneral;
    private Pool pool;
    private ObstacleScriptCS itemObstacle;

    /// <summary>
    /// Radius of the sphere collider, also used in playAni to work out the obstacle speeds along x.
    /// </summary>
    private float radius = 600f;
    /// <summary>
    /// Used when an obstacle's catchTime is 0, so the radius/time division never divides by zero.
    /// </summary>
    private float defaultTime = 4f;
    // Use this for initialization
    void Start()
    {
        gamegeneral = GameObject.Find("gameGeneral").GetComponent<gameGeneral>();
        pool = GameObject.Find("_pool").GetComponent<Pool>();
        transform.GetComponent<SphereCollider>().radius = radius;
    }

    void OnCollisionEnter(Collision collision) //碰撞检测
    {
        if (gameDataManager.isGamePaused())
            return;

        // Only colliders whose parent carries the obstacle tag count, and it is that parent that
        // gets moved.
        if (collision.transform.parent!=null && collision.transform.parent.CompareTag("Obstacles_tag"))
        {
            // Obstacles already behind the parent on x are ignored.
            if (collision.transform.position.x < transform.parent.position.x)
                return;
            itemObstacle = collision.transform.parent.GetComponent<ObstacleScriptCS>();
            if (itemObstacle.curType.Equals(ObstacleType.normal))
                return;

            StartCoroutine(playAni(itemObstacle.moveType, collision.transform.parent, itemObstacle.catchTime));
        }
    }

    IEnumerator playAni(MoveType moveType, Transform obs, float time)
    {
        if(time == 0)
            time = defaultTime;
        bool isOver = false;
        float speed = 0;
        // The position is copied once and written back every frame, so any other change to the
        // obstacle's position during the run is overwritten.
        Vector3 nowVec = obs.position;
        while (isOver == false)
        {
            if (moveType == MoveType.pass)
            {
                // Example: walk speed 1200 and time 4 give 100 - 150 = -50, which is raised to 10,
                // so x grows by 10 units per second.
                speed = gameDataManager.fCurrentWalkSpeed/12 - radius/time;
                if (speed<10)
                {
                    speed = 10;
                }
                nowVec.x += Time.deltaTime * speed;
            }
            else if (moveType == MoveType.back)
            {
                // With the same inputs this gives 150 - 100 = 50 units per second towards lower x,
                // and anything under 10 is raised to 10.
                speed = radius/time - gameDataManager.fCurrentWalkSpeed/12;
                if (speed<10)
                {
                    speed = 10;
                }
                nowVec.x -= Time.deltaTime * speed;
            }
            else if (moveType == MoveType.left)
            {
                nowVec.z += Time.deltaTime * 20;
            }
            else if (moveType == MoveType.right)
            {
                nowVec.z -= Time.deltaTime * 20;
            }
            obs.position = nowVec;
            // The loop ends once the obstacle's x is more than 100 below this object's x.
            if (obs.position.x < transform.position.x - 100)
            {
                isOver = true;
            }
            yield return 0;
            
        }
        StopCoroutine("playAni");
        yield return 0;
    }
}
