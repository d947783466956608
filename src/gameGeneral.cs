using UnityEngine;
using System.Collections;

/// <summary>
/// 一局游戏: wires the run's managers to the in-run screens, launches the run and handles pause,
/// death, relive, the result and the way back to the main scene.
/// </summary>
public class gameGeneral : MonoBehaviour
{
	public static gameGeneral instance;

	private GameDataManager gameDataManager;
	private ControllerScriptCS controllerScriptCS;
	private PatchesRandomizerCS patchesRandomizerCS;
	private Pool pool;
	private GameUI gameUI;
	private bool isOver = false;

	void Awake()
	{
		instance = this;
		Time.timeScale = 1;
		GameObject player = GameObject.Find("Player");
		gameDataManager = player.GetComponent<GameDataManager>();
		controllerScriptCS = player.GetComponent<ControllerScriptCS>();
		patchesRandomizerCS = player.GetComponent<PatchesRandomizerCS>();
		pool = GameObject.Find("_pool").GetComponent<Pool>();

		// GameUI.Awake sets GameUI.instance, which GameDataManager.Start reads.
		UIController.Instance.ShowGameUI();
		gameUI = GameUI.instance;
		gameUI.resumeAction = gameDataManager.resumeGame;
		gameUI.pauseBt.onClick.Add(new EventDelegate(PauseGame));
		// The distance tip slides back 2 s after it has slid in.
		gameUI.disTweenpos.SetOnFinished(new EventDelegate(gameUI.showDisEnd));

		gameDataManager.deadAction = deadAction;
		gameDataManager.inPitDeadAction = GameOver;
		gameDataManager.addHpAction = gameUI.AddHp;
		controllerScriptCS.newGuideSwipAction = gameUI.hideNewGuide;
		gameDataManager.powerupsCollider.GetComponent<PowerupCollider>().newGuideAction = gameUI.showNewGuide;
		pool.LoadFinishAction = OnPoolLoadFinish;
	}

	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	void OnPoolLoadFinish()
	{
		patchesRandomizerCS.iniPatches();
		StartCoroutine(launchGame());
	}

	IEnumerator launchGame()
	{
		// By the next frame every run object has run its Start.
		yield return 0;
		gameDataManager.launchGame();
	}

	void Update()
	{
		if(isOver)
			return;
		gameUI.score.text = gameDataManager.CurrentLevelScore.ToString();
		gameUI.distance.text = gameDataManager.CurrentLevelDistance.ToString();
		gameUI.coin.text = gameDataManager.CurrentLevelPumpkin.ToString();
		gameUI.life.text = gameDataManager.getCurrentEnergy().ToString();
		if(gameDataManager.getTotleCurrentEnergy() > 0)
			gameUI.Hp_Bar.value = (float)gameDataManager.getCurrentEnergy() / gameDataManager.getTotleCurrentEnergy();
	}

	public void addHurtText(int hurt)
	{
		gameUI.DecrementHp(hurt);
	}

	/// <summary>
	/// Stops the run and shows the pause screen; also reopens it for a run that is already paused.
	/// </summary>
	public void PauseGame()
	{
		if(isOver || gameDataManager.isEnergyZero())
			return;
		gameDataManager.pauseGame();
		Time.timeScale = 0;
		PauseUI pauseUI = UIController.Instance.ShowSecendUI(UIController.PAUSEUI_PATH, false).GetComponent<PauseUI>();
		pauseUI.continueGameBt.onClick.Clear();
		pauseUI.continueGameBt.onClick.Add(new EventDelegate(ContinueGame));
		pauseUI.quitGameBt.onClick.Clear();
		pauseUI.quitGameBt.onClick.Add(new EventDelegate(GameOver));
	}

	void ContinueGame()
	{
		UIController.Instance.DestroySecendUI();
		// The 3-2-1 count ends in resumeAction and timeScale 1.
		gameUI.resume();
	}

	/// <summary>
	/// Shows the relive screen; the dress and shop screens call it again from their back buttons.
	/// </summary>
	public void deadAction()
	{
		ReliveUI reliveUI = UIController.Instance.ShowSecendUI(UIController.RELIVEUI_PATH, false).GetComponent<ReliveUI>();
		reliveUI.relive.onClick.Clear();
		reliveUI.relive.onClick.Add(new EventDelegate(Relive));
		reliveUI.quit.onClick.Clear();
		reliveUI.quit.onClick.Add(new EventDelegate(GameOver));
		reliveUI.Lv.onClick.Clear();
		reliveUI.Lv.onClick.Add(new EventDelegate(ShowDressUI));
	}

	void Relive()
	{
		UIController.Instance.DestroySecendUI();
		// The runner comes back once the resurrection animation is over (GameDataManager.relive).
		controllerScriptCS.Relive();
	}

	void ShowDressUI()
	{
		UIController.Instance.ShowSecendUI(UIController.DRESSUI_PATH, true);
	}

	/// <summary>
	/// Ends the run: books the records, hands the result to GameController and shows the result screen.
	/// </summary>
	void GameOver()
	{
		if(isOver)
			return;
		isOver = true;
		Time.timeScale = 1;

		int score = gameDataManager.CurrentLevelScore;
		int coin = gameDataManager.CurrentLevelPumpkin;
		int distance = gameDataManager.CurrentLevelDistance;
		int scoreAdd = Mathf.FloorToInt(score * Player.integralAddition);
		int coinAdd = Mathf.FloorToInt(coin * Player.pumpkinAddition);
		bool isNewRecord = distance > Player.singleDistance;

		GameController.Instance.curIntegral = score + scoreAdd;
		GameController.Instance.curDistance = distance;
		Player.pumpkin += coin + coinAdd;
		Player.integral += score + scoreAdd;
		Player.sigleintefral = Mathf.Max(Player.sigleintefral, score + scoreAdd);
		Player.distance += distance;
		Player.singleDistance = Mathf.Max(Player.singleDistance, distance);
		PlayerPrefs.Save();

		// The run's HUD and data are done; a new battle from the result screen starts clean.
		UIController.Instance.DestroyGameUI();
		destroySenceData();

		ResultUI resultUI = UIController.Instance.ShowSecendUI(UIController.RESULTUI_PATH, false).GetComponent<ResultUI>();
		resultUI.SetResultData(score, coin, distance, scoreAdd > 0 ? "+" + scoreAdd : null, coinAdd > 0 ? "+" + coinAdd : null, isNewRecord);
		resultUI.backBt.onClick.Add(new EventDelegate(BackToMain));
		// The run is over: dress-up opens in the main scene, once it has loaded.
		resultUI.LvBt.onClick.Add(new EventDelegate(() => BackToMain(ShowDressUI)));
	}

	void BackToMain()
	{
		BackToMain(null);
	}

	void BackToMain(Callback then)
	{
		pool.clearPool();
		UIController.Instance.DestroySecendUI();
		GameController.Instance.LoadScence(GameController.MAIN_SCENCE, then);
	}

	void destroySenceData()
	{
		GameObject senceData = GameObject.Find("_senceData");
		if(senceData != null)
			Destroy(senceData);
	}
}
