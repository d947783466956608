/*
 * Drives a persistent 3D character preview. It sets the camera size, the container placement,
 * which vehicle models are active, an animation, and an instantiated decoration model under
 * ZSRoot. showState records the last view (0 none, 1 main screen, 2 dress screen) and curShow
 * records the item shown there, so Show can rebuild the same view after Hide. While no vehicle is
 * shown, RandomState cycles idle animations through timed Invoke calls, and the paths that change
 * the view cancel or restart that cycle.
 */
using UnityEngine;

public class ShaunController : MonoBehaviour
{
    /// <summary>
    /// These names select a vehicle in ShowEquip; any other name, including DECORATION, is treated
    /// as decoration only.
    /// </summary>
    public const string EQUIP_FEICHUAN = "dj_dafeichuan";
    public const string EQUIP_KADINGCHE = "dj_kadingche";
    public const string EQUIP_HUABAN = "equip_huaban";
    public const string EQUIP_DAHUANGMA = "dj_dahuangma";
    public const string DECORATION = "decoration";

    public static ShaunController Instance;

    [SerializeField]
    private Camera mCamera;
    [SerializeField]
    private Animator mAnimator;
    [SerializeField]
    private Transform Container;

    [SerializeField]
    private GameObject shaun;
    [SerializeField]
    private GameObject shadow;
    [SerializeField]
    private GameObject feiChuan;
    [SerializeField]
    private GameObject kaDingChe;
    [SerializeField]
    private GameObject daHuangMa;
    [SerializeField]
    private GameObject huaBan;
    [SerializeField]
    private GameObject baiCai;
    [SerializeField]
    private GameObject ZSRoot;

    private int showState = 0;

    private int curState = 1;
    private string curShow = string.Empty;
    private GameObject ZSObj;

    /// <summary>
    /// Instance is set in the constructor, so it points at the most recently constructed component.
    /// </summary>
    public ShaunController()
    {
        Instance = this;
    }

    void Awake()
    {
        // The object survives scene loads, so the same Instance stays in use across scenes.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    public void ShowInMainUI()
    {
        curShow = string.Empty;
        showState = 1;
        mCamera.orthographicSize = 18f;
        Container.localPosition = Vector3.zero;
        Container.localEulerAngles = Vector3.down * 90f;
        HideButShaun();
        PlayIdle1();
        LoadZS(Player.decoration);
    }

    public void ShowInDressUI()
    {
        curShow = string.Empty;
        showState = 2;
        mCamera.orthographicSize = 20f;
        Container.localPosition = new Vector3(0f, 8f, 0f);
        Container.localEulerAngles = Vector3.down * 90f;
        HideButShaun();
        PlayIdle1();
        LoadZS(Player.decoration);
    }

    private void HideButShaun()
    {
        shaun.SetActive(true);
        if (ZSRoot != null) ZSRoot.SetActive(true);
        shadow.SetActive(true);
        feiChuan.SetActive(false);
        kaDingChe.SetActive(false);
        daHuangMa.SetActive(false);
        huaBan.SetActive(false);
        baiCai.SetActive(true);
    }

    /// <summary>
    /// Cancelling first keeps a single pending RandomState, and with random false the idle pose
    /// holds without cycling.
    /// </summary>
    private void PlayIdle1(bool random = true)
    {
        baiCai.SetActive(false);
        curState = 1;
        mAnimator.Play("Idle_1");
        CancelInvoke("RandomState");
        if (random) Invoke("RandomState", 1.3f);
    }

    private void PlayIdle2()
    {
        baiCai.SetActive(true);
        curState = 2;
        mAnimator.Play("Idle_2");
        Invoke("RandomState", 2f);
    }

    private void PlayIdle3()
    {
        baiCai.SetActive(false);
        curState = 3;
        mAnimator.Play("Idle_3");
        Invoke("RandomState", 1.7f);
    }

    /// <summary>
    /// From Idle_1 the next state is always Idle_3, after 1.3 seconds. From Idle_3, after 1.7
    /// seconds, and from Idle_2, after 2 seconds, the next state is chosen by v, which runs from 0
    /// to 99, so v below 50 gives an even split. Example: in state 3, v = 42 plays Idle_1 and v =
    /// 73 plays Idle_2.
    /// </summary>
    private void RandomState()
    {
        int v = Random.Range(0, 100);
        switch (curState)
        {
            case 1:
                PlayIdle3();
                break;
            case 2:
                if (v < 50)
                {
                    PlayIdle1();
                }
                else
                {
                    PlayIdle3();
                }
                break;
            case 3:
                if (v < 50)
                {
                    PlayIdle1();
                }
                else
                {
                    PlayIdle2();
                }
                break;
        }
    }

    public void Hide(bool reset = false)
    {
        // With reset, showState becomes 0 and a later Show restores nothing.
        if (reset) showState = 0;
        CancelInvoke("RandomState");

        shaun.SetActive(false);
        if (ZSRoot != null) ZSRoot.SetActive(false);
        shadow.SetActive(false);
        feiChuan.SetActive(false);
        kaDingChe.SetActive(false);
        daHuangMa.SetActive(false);
        huaBan.SetActive(false);
        baiCai.SetActive(false);
    }

    /// <summary>
    /// Moves the container to the origin after ShowEquip placed it, for the main screen.
    /// </summary>
    public void ShowEquipInMain(string nameStr)
    {
        ShowEquip(nameStr);
        Container.localPosition = Vector3.zero;
    }

    public void ShowEquip(string nameStr)
    {
        showState = 2;
        curShow = nameStr;
        CancelInvoke("RandomState");
        // Names outside the vehicle constants hide all vehicles and show the plain dress view with
        // a still idle pose.
        switch (nameStr)
        {
            case EQUIP_FEICHUAN:
                ShowFeiChuan();
                break;

            case EQUIP_KADINGCHE:
                ShowKaDingChe();
                break;

            case EQUIP_DAHUANGMA:
                ShowDaHuangMa();
                break;

            case EQUIP_HUABAN:
                ShowHuaBan();
                break;

            default:
                feiChuan.SetActive(false);
                kaDingChe.SetActive(false);
                daHuangMa.SetActive(false);
                huaBan.SetActive(false);
                ShowDecoration();
                break;
        }
    }

    public void ShowDecoration(int id)
    {
        curShow = DECORATION;
        ShowDecoration();
        LoadZS(id);
    }

    /// <summary>
    /// hasEquip is read before anything changes, so a vehicle stays on screen with the decoration
    /// and the camera keeps the wider size of 28. Without a vehicle, the container is reset and
    /// Idle_1 plays without the random cycle. The SetActive calls on the vehicles and baiCai pass
    /// each object's own state, so they leave it unchanged.
    /// </summary>
    private void ShowDecoration()
    {
        showState = 2;
        bool hasEquip = feiChuan.activeSelf || kaDingChe.activeSelf || daHuangMa.activeSelf || huaBan.activeSelf;
        mCamera.orthographicSize = hasEquip ? 28f : 20f;
        if (!hasEquip)
        {
            Container.localPosition = new Vector3(0f, 8f, 0f);
            Container.localEulerAngles = Vector3.down * 90f;
        }
        shaun.SetActive(true);
        if (ZSRoot != null) ZSRoot.SetActive(true);
        shadow.SetActive(true);
        feiChuan.SetActive(feiChuan.activeSelf);
        kaDingChe.SetActive(kaDingChe.activeSelf);
        daHuangMa.SetActive(daHuangMa.activeSelf);
        huaBan.SetActive(huaBan.activeSelf);
        baiCai.SetActive(baiCai.activeSelf);
        if (!hasEquip) PlayIdle1(false);
    }

    private void LoadZS(int id)
    {
        // The previous decoration is destroyed first, so when getPlyaer_zs returns null for an id
        // the character is shown with no decoration.
        if (ZSObj != null) Destroy(ZSObj);
        Object obj = DataManager.instance.getPlyaer_zs(id);
        if (obj == null)
        {
            return;
        }
        GameObject go = Instantiate(obj) as GameObject;
        Transform t = go.transform;
        t.parent = ZSRoot.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = ZSRoot.layer;
        NGUITools.SetChildLayer(t, ZSRoot.layer);
        ZSObj = go;
    }

    /// <summary>
    /// Each vehicle view widens the camera to 28, turns the container by 85 degrees instead of 90,
    /// hides the shadow and baiCai, and plays that vehicle's animation without the idle cycle.
    /// </summary>
    private void ShowFeiChuan()
    {
        mCamera.orthographicSize = 28f;
        Container.localPosition = new Vector3(0f, 8f, 0f);
        Container.localEulerAngles = Vector3.down * 85f;
        shaun.SetActive(true);
        if (ZSRoot != null) ZSRoot.SetActive(true);
        shadow.SetActive(false);
        feiChuan.SetActive(true);
        kaDingChe.SetActive(false);
        daHuangMa.SetActive(false);
        huaBan.SetActive(false);
        baiCai.SetActive(false);
        mAnimator.Play("feichuanidle");
    }

    private void ShowKaDingChe()
    {
        mCamera.orthographicSize = 28f;
        Container.localPosition = new Vector3(0f, 8f, 0f);
        Container.localEulerAngles = Vector3.down * 85f;
        shaun.SetActive(true);
        if (ZSRoot != null) ZSRoot.SetActive(true);
        shadow.SetActive(false);
        feiChuan.SetActive(false);
        kaDingChe.SetActive(true);
        daHuangMa.SetActive(false);
        huaBan.SetActive(false);
        baiCai.SetActive(false);
        mAnimator.Play("kadingcheidle");
    }

    private void ShowDaHuangMa()
    {
        mCamera.orthographicSize = 28f;
        Container.localPosition = new Vector3(0f, 8f, 0f);
        Container.localEulerAngles = Vector3.down * 85f;
        shaun.SetActive(true);
        if (ZSRoot != null) ZSRoot.SetActive(true);
        shadow.SetActive(false);
        feiChuan.SetActive(false);
        kaDingChe.SetActive(false);
        daHuangMa.SetActive(true);
        huaBan.SetActive(false);
        baiCai.SetActive(false);
        mAnimator.Play("qimapao");
    }

    private void ShowHuaBan()
    {
    }

    public void Show()
    {
        switch (showState)
        {
            case 1:
                ShowInMainUI();
                break;
            case 2:
                // In the dress view, curShow picks the restore path: DECORATION keeps the current
                // vehicle states, empty rebuilds the default dress view, and any other name shows
                // that equipment again.
                if (curShow.Equals(DECORATION))
                {
                    ShowDecoration();
                }
                else if (string.IsNullOrEmpty(curShow))
                {
                    ShowInDressUI();
                }
                else
                {
                    ShowEquip(curShow);
                }
                break;
        }
    }
}
