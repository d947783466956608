/*
 * Acts as a trigger sphere under the player that reacts to obstacles coming near and cleans up
 * objects the player has passed. On entry, an idle or moving obstacle plays the sound stored for
 * it in the scene data, and a moving one is animated by a coroutine: "down" obstacles drop onto
 * the surface below them, "daoxia" obstacles tip over. On exit, obstacles, power-ups, placed items
 * and wall pieces at or below the player's x are returned to the pool. Start resolves the scene
 * managers by object name and must run before any trigger callback.
 */
using UnityEngine;
using System.Collections;

public class Near_ObsCollider : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside this class; both trigger handlers read it to do nothing while the game
    /// is paused.
    /// </summary>
    public GameDataManager gameDataManager;
    public ControllerScriptCS controllerScriptCS;
    public PatchesRandomizerCS patchesRandomizerCS;

    private CameraControllerCS hCameraControllerCS;
    private SenceDataManager senceDataManager;
    private DataManager dataManager;
    private LayerMask mask;
    private Pool pool;
    private Transform tPlayer;
    private ObstacleScriptCS obstacleScriptCS;
    private Obstruction obstruction;
    private RaycastHit hit;
    private Vector3 newV;

    void Start()
    {
        senceDataManager = GameObject.Find("_senceData").GetComponent<SenceDataManager>();
        pool = GameObject.Find("_pool").GetComponent<Pool>();
        // Sets how far out obstacles trigger, so a larger radius starts their sounds and motions
        // earlier.
        gameObject.transform.GetComponent<SphereCollider>().radius = 140f;
        
        hCameraControllerCS = GameObject.Find("Main Camera").GetComponent<CameraControllerCS>();
        dataManager = GameObject.Find("_data").GetComponent<DataManager>();

        // The root of this object's hierarchy is treated as the player, and the controller found
        // on it replaces any inspector value for controllerScriptCS.
        tPlayer = gameObject.transform.root;
        controllerScriptCS = tPlayer.GetComponent<ControllerScriptCS>();
        // Raycasts with this mask hit colliders on layer 9 only.
        mask = 1 << 9;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (gameDataManager.isGamePaused())
        {
            return;
        }

        if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Obstacles_lyr")))
        {
            // The script sits on the collider's parent, and this field is reassigned on every
            // obstacle entry.
            obstacleScriptCS = collider.transform.parent.GetComponent<ObstacleScriptCS>();
            if(obstacleScriptCS)
            {
                if(obstacleScriptCS.curType.Equals(ObstacleType.Idle) || obstacleScriptCS.curType.Equals(ObstacleType.Move))
                {
                    // The obstacle's scene data is looked up by the parent object's name.
                    obstruction = senceDataManager.getObsElement(
                        collider.transform.parent.name
                        );
                    dataManager.Play(obstruction.music);
                }
            }            

            if (collider.transform.parent.CompareTag("Obstacles_tag"))
            {
                if (obstacleScriptCS.curType.Equals(ObstacleType.Move))
                {
                    if (obstacleScriptCS.moveType.Equals(MoveType.down))
                    {                       
                        hit = new RaycastHit();
                        // Casts from the obstacle's parent straight down, up to 200 units, to find
                        // where it should land.
                        if(Physics.Raycast(collider.transform.parent.position,Vector3.down,out hit,200f,mask))
                        {
                            // Speed is chosen so the fall takes about 0.3 s whatever the height; a
                            // 60-unit drop gives 200 units/s.
                            float mSpeed = hit.distance / 0.3f;
                            StartCoroutine(
                                fallDown(
                                    collider.transform.root
                                    , hit.point
                                    , mSpeed)
                                );
                        }
                    }
                    else if(obstacleScriptCS.moveType.Equals(MoveType.daoxia))
                    {
                        StartCoroutine(
                            Daoxia(
                                    collider.transform.root
                                )
                            );
                    }
                }
            }
        }
    }

    //碰撞退出
    void OnTriggerExit(Collider collider)
    {
        if (gameDataManager.isGamePaused())
        {
            return;
        }
        // Objects whose x is greater than the player's are kept, so only those the player has
        // reached or passed are collected.
        if (collider.transform.position.x > tPlayer.position.x)
        {
            return;
        }
        if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Obstacles_lyr")))
        {
            // Obstacles are returned as their whole root object, whereas power-ups are returned as
            // the collider's own object.
            pool.CollectItem(collider.transform.root.gameObject);
        }
        else if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Powerups_lyr")))
        {
            pool.CollectItem(collider.gameObject);
        }
        if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("PutItems_Collider")))
        {
            pool.CollectItem(collider.transform.root.gameObject);
        }

        if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Walls_lyr")))
        {
            // A wall collider only causes a return when its root is tagged as an obstacle or a
            // power-up.
            if (collider.transform.root.gameObject.tag.Equals("Obstacles_tag") ||
                collider.transform.root.gameObject.tag.Equals("PowerUps_tag"))
            {
                pool.CollectItem(collider.transform.root.gameObject);
            }
        }
    }

    /// <summary>
    /// 倒下
    /// </summary>
    IEnumerator Daoxia(Transform target)
    {
        bool isOver = false;
        Vector3 newV = target.localEulerAngles;
        while (!isOver)
        {
            // Rotates at 180 degrees per second, so going from 0 to -90 takes half a second.
            newV.x -= 180 * Time.deltaTime;
            if (newV.x < -90)
            {
                newV.x = -90;
                isOver = true;
            }
            target.localEulerAngles = newV;
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
        StopCoroutine("Daoxia");
        hCameraControllerCS.setCameraShakeImpulseValue(4);
        dataManager.Play(DataManager.FALLDOWN_SOUND);
        yield return 0;
    }
    IEnumerator fallDown(Transform target,Vector3 fallPoint,float speed)
    {
        bool isOver = false;
        Vector3 newV = target.position;
        while (!isOver)
        {
            newV.y -= speed * Time.deltaTime;
            // Snaps to the hit point so the last frame does not carry the obstacle below the
            // surface.
            if (newV.y < fallPoint.y)
            {
                newV = fallPoint;
                isOver = true;
            }
            target.position = newV;
            yield return 0;
        }
        StopCoroutine("fallDown");
        // When the player's animation layer is Feichuan or Dapao, the landing happens without
        // camera shake or sound.
        if (!controllerScriptCS.aLayer.Equals(AnimLayer.Feichuan) && !controllerScriptCS.aLayer.Equals(AnimLayer.Dapao))
        {
            hCameraControllerCS.setCameraShakeImpulseValue(4);
            dataManager.Play(DataManager.FALLDOWN_SOUND);
        }
        yield return 0;
    }
}
