/*
 * Watches trigger contacts and reacts in one of two modes chosen by Util.isNew. In that mode,
 * touching an obstacle eases Time.timeScale to a stop and then hands control to newGuideAction.
 * Otherwise, coroutines pull in or enlarge pumpkin and Xiaopingguo pickups ahead of the player,
 * depending on the active props and whether controllerScriptCS is in the Feichuan layer. The pull
 * coroutines finish the pickup: they fetch the item's data by object name, play its sound, credit
 * pumpkins and score, and return the object to the pool.
 */
using UnityEngine;

public class PowerupCollider : MonoBehaviour
{
    public Callback newGuideAction;
    public GameDataManager gameDataManager;
    public ControllerScriptCS controllerScriptCS;
    public GameObject Xiaofeichuan;
    private DataManager dataManager;
    private gameGeneral gamegeneral;
    private Pool pool;
    private SenceDataManager senceDataManager;
    private Transform tPlayer;
    private ObstacleScriptCS obstacleScriptCS;
    private Powersup pow;
    private Vector3 newV;

    // Use this for initialization
    void Start()
    {
        // Scene helpers are found by object name, so the scene must contain _senceData,
        // gameGeneral, _pool and _data before this runs.
        senceDataManager = GameObject.Find("_senceData").GetComponent<SenceDataManager>();
        gamegeneral = GameObject.Find("gameGeneral").GetComponent<gameGeneral>();
        pool = GameObject.Find("_pool").GetComponent<Pool>();
        dataManager = GameObject.Find("_data").GetComponent<DataManager>();
        tPlayer = transform.root;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (gameDataManager.isGamePaused())
        {
            return;
        }
        if (Util.isNew == true)
        {
            if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Obstacles_lyr")) && collider.transform.parent.CompareTag("Obstacles_tag"))
            {
                StartCoroutine("slow");
            }
        }
        else
        {
            if (collider.gameObject.CompareTag("PowerUps_tag"))
            {
                if (collider.transform.position.x < transform.parent.position.x)
                {
                    return;
                }
                PowerUps powerType = collider.transform.GetComponent<PowerupScriptCS>().powerupType;
                if (powerType.Equals(PowerUps.Pumpkin) || powerType.Equals(PowerUps.Xiaopingguo))
                {
                    if (gameDataManager.getPropState(PowerUps.Magnetism)) //磁铁道具
                    {
                        // Without a Xiaofeichuan target the method returns here, which also skips
                        // the DoubleScore and Feichuan checks for this pickup.
                        if (Xiaofeichuan == null)
                        {
                            return;
                        }
                        StartCoroutine(MoveToPlayer_Magnetism(collider.gameObject));
                    }
                    if (gameDataManager.getPropState(PowerUps.DoubleScore))				//翻倍道具
                    {
                        StartCoroutine(TurnBig(collider.transform));
                    }
                    if (controllerScriptCS.aLayer.Equals(AnimLayer.Feichuan))				//飞船道具
                    {
                        StartCoroutine(MoveToPlayer_Feichuang(collider.gameObject));
                    }
                }
            }
        }
    }
    private System.Collections.IEnumerator slow()
    {
        bool isOver = false;
        while (!isOver)
        {
            // Time.deltaTime is itself scaled by timeScale, so the drop shrinks as time slows: at
            // 50 fps, 1.0 becomes 0.9, then 0.81, about 10% less per frame until it falls under
            // 0.1.
            float scale = Time.timeScale - 5f * Time.deltaTime;
            Time.timeScale = Mathf.Clamp(scale, 0, 100);
            if (Time.timeScale < 0.1)
            {
                Time.timeScale = 0;
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine("slow");
        // newGuideAction is called without a null check, so it must be assigned before this point,
        // and Time.timeScale is left at 0 when it runs.
        newGuideAction();
        Player.isNew++;
        yield return 0;
    }
    private System.Collections.IEnumerator MoveToPlayer_Magnetism(GameObject obj)
    {
        bool isOver = false;
        while (!isOver)
        {
            // The Lerp fraction grows with walk speed: at speed 12 and 0.02 s per frame it covers
            // 2.2% of the remaining gap, so the item slows as it nears and finishes once within 10
            // units.
            obj.transform.position = Vector3.Lerp(obj.transform.position, Xiaofeichuan.transform.position, gameDataManager.fCurrentWalkSpeed / 12f * 1.1f * Time.smoothDeltaTime);
            float dis = Vector3.Distance(obj.transform.position, Xiaofeichuan.transform.position);
            if (dis < 10)
            {
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine("MoveToPlayer_Magnetism");
        // The data entry is looked up by the object's name, so pooled copies must keep a name the
        // scene data knows.
        pow = senceDataManager.getPowersupElement(obj.name);
        dataManager.Play(pow.music);
        gameDataManager.CollectPumpkin(pow.pumpkin, pow.score);
        pool.CollectItem(obj);
        yield return 0;
    }
    private System.Collections.IEnumerator MoveToPlayer_Feichuang(GameObject obj)
    {
        bool isOver = false;
        while (!isOver)
        {
            obj.transform.position = Vector3.Lerp(obj.transform.position, tPlayer.position, gameDataManager.fCurrentWalkSpeed / 12f * 1.1f * Time.smoothDeltaTime);
            float dis = Vector3.Distance(obj.transform.position, tPlayer.position);
            if (dis < 10)
            {
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine("MoveToPlayer_Feichuang");
        pow = senceDataManager.getPowersupElement(obj.name);
        dataManager.Play(pow.music);
        gameDataManager.CollectPumpkin(pow.pumpkin, pow.score);
        pool.CollectItem(obj);
        yield return 0;
    }
    private System.Collections.IEnumerator TurnBig(Transform obj)
    {
        bool isOver = false;
        Vector3 newV = obj.localScale;
        while (!isOver)
        {
            // Scale grows 2 units per second on each axis; starting from 1 it passes 2 after about
            // half a second and is then set to exactly 2.
            newV.x += 2 * Time.deltaTime;
            newV.y += 2 * Time.deltaTime;
            newV.z += 2 * Time.deltaTime;
            if (newV.x > 2)
            {
                isOver = true;
                newV = new Vector3(2, 2, 2);
            }
            obj.localScale = newV;
            yield return 0;
        }
        StopCoroutine("TurnBig");
        yield return 0;

    }
}
