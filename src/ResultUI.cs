/*
 * Runs the end-of-run results screen. Start caches the badge tweens and labels, hides the three
 * badges, starts the effects and music, and reveals Effect after two seconds. SetResultData stores
 * the target values and starts a coroutine chain that counts score, then coin, then distance up on
 * their labels; each step shows its badge before handing on to the next. Separately, OnEnable
 * registers OnBattleOver with GameController, which sets the start button and the win label to
 * suit the battle mode and its outcome.
 */
using UnityEngine;
using System.Collections;
using Altelix.Debuger;
using System;

/// <summary>
/// result.unity脚本
/// </summary>
public class ResultUI : MonoBehaviour
{
    public UIButton startGameBt, backBt;

    public UILabel Score, Coin, Distance;

    public GameObject ScoreAdd, CoinAdd, DistanceAdd;

    public GameObject Effect;

    public UIButton shareBt;

    public UIButton LvBt;

    public UILabel winLabel;

    private TweenScale ScoreAdd_TweenScale, CoinAdd_TweenScale, DistanceAdd_TweenScale;
    private UILabel ScoreAdd_value, CoinAdd_value, startGameBtLabel;

    private float score;
    private float coin;
    private float distance;

    private float tscore;
    private float tcoin;
    private float tdistance;

    /// <summary>
    /// Bonus texts for the score and coin badges; an empty or null value keeps that badge hidden.
    /// </summary>
    private string tscoreAdd;
    private string tcoinAdd;
    private bool newRecord;

    void Start()
    {
        startGameBtLabel = startGameBt.GetComponentInChildren<UILabel>();

        ScoreAdd_TweenScale = ScoreAdd.GetComponent<TweenScale>();
        ScoreAdd_value = ScoreAdd.GetComponentInChildren<UILabel>();
        CoinAdd_TweenScale = CoinAdd.GetComponent<TweenScale>();
        CoinAdd_value = CoinAdd.GetComponentInChildren<UILabel>();
        DistanceAdd_TweenScale = DistanceAdd.GetComponent<TweenScale>();

        startGameBt.onClick.Add(new EventDelegate(result_startGameBt_click));
        ScoreAdd.SetActive(false);
        CoinAdd.SetActive(false);
        DistanceAdd.SetActive(false);

        //播放粒子
        //播放音乐

        UIEffectController.Instance.ShowLiPao();
        DataManager.instance.PlayBacksound(DataManager.RESULT_SOUND, true, false);

        //分享按钮
        shareBt.onClick.Add(new EventDelegate(AndroidNativeClass.instance.Share));

        Invoke("ShowEffect", 2f);
    }

    void OnEnable()
    {
        // Hands GameController the callback that receives whether the battle was won.
        GameController.Instance.OnBattleOver(OnBattleOver);
    }

    private void OnBattleOver(bool win)
    {
        // In Unity, OnEnable runs before Start, so this callback can arrive before Start has
        // cached the label.
        if (startGameBtLabel == null)
        {
            startGameBtLabel = startGameBt.GetComponentInChildren<UILabel>();
        }
        // In any mode other than Normal, the button is shown only after a win, where it is
        // relabelled to claim a reward, and the win label reports success or failure. Normal mode
        // restores the start label and always shows the button.
        if (!GameController.Instance.curBattleEnum.Equals(battleEnum.Normal))
        {
            if (win)
            {
                startGameBtLabel.text = "领取奖励";
            }
            startGameBt.gameObject.SetActive(win);

            winLabel.text = win ? "掠夺成功" : "掠夺失败";
            winLabel.gameObject.SetActive(true);
        }
        else
        {
            winLabel.gameObject.SetActive(false);
            startGameBtLabel.text = "开始游戏";
            startGameBt.gameObject.SetActive(true);
        }
    }
    void result_startGameBt_click()
    {
        // Normal mode opens fightPropUI; every other mode opens MailUI.
        UIController.Instance.ShowSecendUI(GameController.Instance.curBattleEnum.Equals(battleEnum.Normal) ? "UI/fightPropUI" : "UI/MailUI", true);
    }
    void ShowEffect()
    {
        NGUITools.SetActive(Effect, true);
    }
    public void SetResultData(float tScore, float tCoin, float tDistance, string scoreAdd, string coinAdd, bool isNewRecord)
    {
        tscore = tScore;
        tcoin = tCoin;
        tdistance = tDistance;
        tscoreAdd = scoreAdd;
        tcoinAdd = coinAdd;
        newRecord = isNewRecord;

        // Only setScore is started here. It starts setCoin, which starts setDistance, so the three
        // counts run one after another.
        StartCoroutine(setScore());
    }
    IEnumerator setScore()
    {
        DataManager.instance.Play(DataManager.NUMCHANGE_SOUND);

        bool isOver = false;
        while (!isOver)
        {
            // With a zero target, the loop still makes one more pass that writes 0 to the label,
            // and then it ends.
            if (tscore == 0)
            {
                isOver = true;
                yield return 0;
            }
            // Each frame adds the target times the frame time, so the count takes about one second
            // whatever its size. For example, a target of 500 at 50 fps adds 10 per frame and
            // passes 500 after about 50 frames. The last overshoot is hidden by snapping the label
            // to the floored target.
            score += tscore * Time.deltaTime;
            Score.text = Mathf.FloorToInt(score).ToString();
            if (score > tscore)
            {
                Score.text = Mathf.FloorToInt(tscore).ToString();
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine(setScore());

        // The badge appears only when a bonus string was given, and its tween scales it in.
        if (!string.IsNullOrEmpty(tscoreAdd))
        {
            ScoreAdd.SetActive(true);
            ScoreAdd_value.text = tscoreAdd;
            ScoreAdd_TweenScale.PlayForward();
        }
        yield return StartCoroutine(setCoin());
    }
    IEnumerator setCoin()
    {
        DataManager.instance.Play(DataManager.NUMCHANGE_SOUND);

        bool isOver = false;
        while (!isOver)
        {
            if (tcoin == 0)
            {
                isOver = true;
                yield return 0;
            }
            coin += tcoin * Time.deltaTime;
            Coin.text = Mathf.FloorToInt(coin).ToString();
            if (coin > tcoin)
            {
                Coin.text = Mathf.FloorToInt(tcoin).ToString();
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine(setCoin());

        if (!string.IsNullOrEmpty(tcoinAdd))
        {
            CoinAdd.SetActive(true);
            CoinAdd_value.text = tcoinAdd;
            CoinAdd_TweenScale.PlayForward();
        }
        yield return StartCoroutine(setDistance());
    }
    IEnumerator setDistance()
    {
        DataManager.instance.Play(DataManager.NUMCHANGE_SOUND);

        bool isOver = false;
        while (!isOver)
        {
            if (tdistance == 0)
            {
                isOver = true;
                yield return 0;
            }
            distance += tdistance * Time.deltaTime;
            Distance.text = Mathf.FloorToInt(distance).ToString();
            if (distance > tdistance)
            {
                Distance.text = Mathf.FloorToInt(tdistance).ToString();
                isOver = true;
            }
            yield return 0;
        }
        StopCoroutine(setDistance());

        // The distance badge carries no text and appears only for a new record.
        if (newRecord)
        {
            DistanceAdd.SetActive(true);
            DistanceAdd_TweenScale.PlayForward();
        }
        yield return 0;
    }
}
