/*
 * Runs the in-game HUD: a prop table, the equipment button with its effect timer and cooldown,
 * floating hp-change labels, tutorial arrows, a prompt banner and the countdown after a pause.
 * Start caches tweens and labels and chains their finish events, then IniData builds the table and
 * the equipment button. Pressing the equipment button switches the controller's AnimLayer for the
 * prop's duration. Invokes then restore the base layer and start a cooldown that keeps the button
 * disabled until its mask drains. Other code reaches the HUD through the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin_common;

public class GameUI : MonoBehaviour
{

    public TweenPosition disTweenpos;
    public UILabel disLabel;

    public UITable propTable;
    public TableGrid tableGrid;
    public UISprite timeShowSprite;
    public UISprite timeShowIco;
    public UIButton pauseBt;
    public UILabel score;
    public UILabel distance;
    public UILabel coin;
    public UILabel life;
    public UISlider Hp_Bar;

    public Transform zbTran; 
    public UIButton propBt;
    UISprite zb_mask;
    BoxCollider collider;
    public UISprite zb_ico;

    public Transform decrementHp;
    UILabel declabel;
    TweenAlpha decTweenAlpha;
    TweenPosition decTweenPosition;
    public Transform addHp;
    UILabel addlabel;
    TweenAlpha addTweenAlpha;
    TweenPosition addTweenPosition;
    public Transform newGuide;
    TweenAlpha newGuideTweenAlpha;

    public UISprite PromptIco;
    public UILabel PromptMes;
    public GameObject GamePrompt;

    public GameObject pauseTime;
    UILabel pauseTimevalue;
    TweenScale pauseTimeTween;

    TweenPosition GamePrompt_TweenPosition;

    private float realtime;

    private GameDataManager gameDataManager;
    private ControllerScriptCS controllerScriptCS;
    private List<object> list = new List<object>();
    public static GameUI instance;
    Prop propEquipment;
    filedPropItem fileitem;
    public Callback resumeAction;
    /// <summary>
    /// Countdown value for resume; resumeTime lowers it once per finished scale tween.
    /// </summary>
    int time;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        timeShowSprite.gameObject.SetActive(false);

        GamePrompt_TweenPosition = GamePrompt.GetComponent<TweenPosition>();

        pauseTimevalue = pauseTime.GetComponent<UILabel>();
        pauseTimeTween = pauseTime.GetComponent<TweenScale>();
        // Each finished scale tween calls resumeTime, which drives the next countdown step.
        pauseTimeTween.SetOnFinished(new EventDelegate(resumeTime));
        pauseTime.SetActive(false);

        decrementHp.gameObject.SetActive(false);
        decTweenAlpha = decrementHp.GetComponent<TweenAlpha>();
        decTweenPosition = decrementHp.GetComponent<TweenPosition>();
        declabel = decrementHp.GetComponent<UILabel>();
        // The position tween's finish starts the fade, so each hp-change label first rises and
        // then fades.
        decTweenPosition.SetOnFinished(new EventDelegate(decTweenAlpha.PlayForward));

        addHp.gameObject.SetActive(false);
        addTweenAlpha = addHp.GetComponent<TweenAlpha>();
        addTweenPosition = addHp.GetComponent<TweenPosition>();
        addlabel = addHp.GetComponent<UILabel>();
        addTweenPosition.SetOnFinished(new EventDelegate(addTweenAlpha.PlayForward));

        newGuideTweenAlpha = newGuide.GetComponent<TweenAlpha>();
        newGuide.gameObject.SetActive(false);

        zb_mask = zbTran.GetComponent<UISprite>();
        collider = zbTran.GetComponent<BoxCollider>();

        controllerScriptCS = ControllerScriptCS.intance;
        gameDataManager = GameDataManager.instance;

        IniData();
    }

    public void IniData()
    {
        IniTable();
        IniZb();
    }

    void IniZb()
    {
        propEquipment = DataManager.instance.getPropbyID(Player.equipment);
        // The equipment button shows only when an equipment id above 0 is set, starting with an
        // empty cooldown mask and an enabled collider.
        if (Player.equipment > 0)
        {
            zbTran.gameObject.SetActive(true);
            propBt.onClick.Add(new EventDelegate(propBt_click));
            zb_ico.spriteName = propEquipment.item_icon;
            zb_mask.fillAmount = 0;
            collider.enabled = true;
        }
        else
        {
            zbTran.gameObject.SetActive(false);
        }
    }

    void propBt_click()
    {
        // The effect is refused while the game is paused, with no energy, while Util.isNew is set,
        // when the controller is already off its base layer, or while Bianshen is active.
        if (gameDataManager.isGamePaused())
        {
            return;
        }
        if (gameDataManager.getCurrentEnergy().Equals(0))
        {
            return;
        }
        if (Util.isNew)
        {
            return;
        }

        if (controllerScriptCS.aLayer != AnimLayer.Base)
        {
            return;
        }
        if (gameDataManager.getPropState(PowerUps.Bianshen))
        {
            return;
        }

        zbTran.gameObject.SetActive(false);
        string name = string.Empty;
        string icon = string.Empty;
        float time = 0;

        // item_id picks the AnimLayer; 101001 also starts the fx_qicheweiyan effect, and 102001
        // ends an active Magnetism first.
        if (propEquipment.item_id.Equals(101001))
        {
            controllerScriptCS.aLayer = AnimLayer.Kart;
            gameDataManager.play_fx("fx_qicheweiyan", true);
        }
        else if (propEquipment.item_id.Equals(103001))
        {
            controllerScriptCS.aLayer = AnimLayer.Dahuangma;
            
        }
        else if (propEquipment.item_id.Equals(102001))
        {
            if (gameDataManager.getPropState(PowerUps.Magnetism))
            {
                gameDataManager.EndMagnetism();
            }
            controllerScriptCS.aLayer = AnimLayer.Feichuan;
        }

        name = propEquipment.name;
        icon = propEquipment.item_icon;
        time = propEquipment.Propertyvalue.duration;
        ShowPrompt(icon, name);
        ShowPropTime(time, icon);
        // Both run after the prop's duration in seconds: PlayerBase restores the base layer and
        // stops the effect, and coldEquipment starts the cd_time cooldown.
        Invoke("PlayerBase", time);
        Invoke("coldEquipment", time);
    }

    void coldEquipment()
    {
        ColdEquipment(propEquipment.Propertyvalue.cd_time);
    }

    void PlayerBase()
    {
        controllerScriptCS.aLayer = AnimLayer.Base;
        gameDataManager.play_fx("fx_qicheweiyan", false);
    }

    void IniTable()
    {
        list.Clear();
        List<Prop> l = DataManager.instance.getFileProp();
        for (int i = 0, len = l.Count; i < len; i++)
        {
            list.Add(l[i]);
        }
        // tableGrid binds each cell through ItemAction, which passes Refeshcall so a cell can ask
        // for the table to be rebuilt 0.1 seconds later.
        tableGrid.list = list;
        tableGrid.itemAction = ItemAction;
        tableGrid.RefeshGrid();
    }

    void ItemAction(Transform t, object o)
    {
        fileitem = t.GetComponent<filedPropItem>();
        fileitem.SetData(o as Prop, Refeshcall);
    }

    void Refeshcall()
    {
        Invoke("IniTable", 0.1f);
    }

    void resumeTime()
    {
        // Starting from resume's 3, successive tween ends show 2, 1 and GO!; the fourth brings
        // time to -1, which hides the label, calls resumeAction and restores timeScale to 1.
        time--;
        pauseTimevalue.text = time.ToString();
        if (time.Equals(-1))
        {
            pauseTime.SetActive(false);
            resumeAction();
            Time.timeScale = 1;
            return;
        }
        else if (time.Equals(0))
        {
            pauseTimevalue.text = "GO!";
        }
        pauseTimeTween.ResetToBeginning();
        pauseTimeTween.PlayForward();

        DataManager.instance.Play(DataManager.SECOND);
    }

    public void resume()
    {
        time = 3;
        pauseTime.SetActive(true);
        pauseTimevalue.text = time.ToString();
        pauseTimeTween.ResetToBeginning();
        pauseTimeTween.PlayForward();

        DataManager.instance.Play(DataManager.SECOND);
    }

    public void ShowPrompt(string spriteName, string mes)
    {
        GamePrompt_TweenPosition.ResetToBeginning();

        // Stopping a pending ShowBack lets a new prompt restart from the beginning instead of
        // sliding back early.
        StopCoroutine("ShowBack");
        GamePrompt_TweenPosition.StopAllCoroutines();

        PromptIco.spriteName = spriteName;
        PromptMes.text = mes;
        GamePrompt_TweenPosition.SetOnFinished(new EventDelegate(ShowPromptFinish));
        GamePrompt_TweenPosition.PlayForward();
    }

    void ShowPromptFinish()
    {
        StartCoroutine("ShowBack");
    }

    IEnumerator ShowBack()
    {
        yield return new WaitForSeconds(1.5f);
        // onFinished is cleared before reversing, so the end of the reverse tween does not run
        // ShowPromptFinish again.
        GamePrompt_TweenPosition.onFinished.Clear();
        GamePrompt_TweenPosition.PlayReverse();
    }

    float showPropTime;
    float ShowPropTime_speed;

    public void ShowPropTime(float time, string spriteName)
    {
        StopCoroutine("showTime");
        timeShowSprite.gameObject.SetActive(true);
        timeShowSprite.fillAmount = 0;
        timeShowIco.spriteName = spriteName;
        // The fill rises by 1/time per second so it reaches 1 after time seconds: a 5 second prop
        // adds 0.2 per second.
        ShowPropTime_speed = 1 / time;
        StartCoroutine("showTime");


    }

    IEnumerator showTime()
    {
        bool isOVer = false;
        while (!isOVer)
        {
            timeShowSprite.fillAmount += ShowPropTime_speed * Time.deltaTime;
            // The loop ends once fillAmount reads exactly 1, relying on the sprite holding its
            // fill at 1 once the sum passes it.
            if (timeShowSprite.fillAmount.Equals(1))
            {
                isOVer = true;
            }
            yield return 0;
        }
        StopCoroutine("showTime");
        timeShowSprite.gameObject.SetActive(false);
        yield return 0;
    }


    public void DecrementHp(int value)
    {
        // Both tweens are rewound before showing, so a new hit restarts the rise and fade even if
        // the last one is still playing.
        decTweenAlpha.ResetToBeginning();
        decTweenPosition.ResetToBeginning();
        decrementHp.gameObject.SetActive(true);
        declabel.text = string.Format("-{0}", value);
        decTweenPosition.PlayForward();
    }

    public void AddHp(int value)
    {
        addTweenAlpha.ResetToBeginning();
        addTweenPosition.ResetToBeginning();
        addHp.gameObject.SetActive(true);
        addlabel.text = string.Format("+{0}", value);
        addTweenPosition.PlayForward();
    }

    public void showNewGuide()
    {
        // Only isNew values 0, 2, 4 and 6 show the arrow, each with its own rotation; any other
        // value leaves it hidden.
        if (Player.isNew.Equals(0))
        {
            newGuide.localEulerAngles = new Vector3(0, 0, 90);
        }
        else if (Player.isNew.Equals(2))
        {
            newGuide.localEulerAngles = new Vector3(0, 0, -90);
        }
        else if (Player.isNew.Equals(4))
        {
            newGuide.localEulerAngles = Vector3.zero;
        }
        else if (Player.isNew.Equals(6))
        {
            newGuide.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            return;
        }

        newGuide.gameObject.SetActive(true);
        newGuideTweenAlpha.ResetToBeginning();
        newGuideTweenAlpha.PlayForward();
    }

    public void hideNewGuide()
    {
        newGuide.gameObject.SetActive(false);
    }

    float eq_speed;

    public void ColdEquipment(float time)
    {
        // The mask starts full and drains at 1/time per second while the collider is off: a
        // cd_time of 10 drains 0.1 per second.
        zb_mask.fillAmount = 1;
        collider.enabled = false;
        zbTran.gameObject.SetActive(true);
        eq_speed = 1 / time;
        StartCoroutine("coldTime");
    }

    IEnumerator coldTime()
    {
        bool isOVer = false;
        while (!isOVer)
        {
            zb_mask.fillAmount -= eq_speed * Time.deltaTime;
            if (zb_mask.fillAmount <= 0)
            {
                zb_mask.fillAmount = 0;
                isOVer = true;
            }
            yield return 0;
        }
        StopCoroutine("coldTime");
        // Re-enabling the collider at the end lets the button be pressed again; cancelAllCoroutine
        // reads a disabled collider as a cooldown still running.
        collider.enabled = true;
        yield return 0;
    }

    public void cancelAllCoroutine()
    {
        timeShowSprite.gameObject.SetActive(false);
        timeShowSprite.fillAmount = 0;
        addTweenPosition.ResetToBeginning();
        // StopAllCoroutines also stops ShowBack, ShowDisEnd and the effect timer; a restarted
        // coldTime continues from the mask's current fill.
        StopAllCoroutines();
        // the equipment's cooldown goes on
        if (!collider.enabled)
            StartCoroutine("coldTime");
    }

    IEnumerator ShowDisEnd()
    {
        // Two seconds after showDisEnd, the distance banner tween is rewound to its start.
        yield return new WaitForSeconds(2);
        disTweenpos.ResetToBeginning();
    }

    public void showDisEnd()
    {
        StartCoroutine("ShowDisEnd");
    }

    public void showDis(string dis)
    {
        disLabel.text = dis;
        disTweenpos.ResetToBeginning();
        disTweenpos.PlayForward();
    }
}
