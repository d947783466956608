/*
 * Holds the state of one run: energy, score, pumpkin count, distance, walk speed and which
 * power-ups are active, and exposes it through a static instance. Start finds the scene's pool,
 * data and camera objects, registers the effect objects, and sets energy from Player.hp plus any
 * bonus item. TriggerPowerups resolves the Powersup and Prop for a pickup or an item used from
 * inventory, applies the effect, then adds score, plays effects and sound, and returns the pickup
 * to the pool. Timed effects end through Invoke or coroutines that restore the speed saved in
 * currentWalkSpeed, where zero means nothing is saved. Pause and death go through status codes
 * that Update advances one frame at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// Read in Start when Player owns item 184001; its hp_add scales the extra energy added on top
	/// of Player.hp.
	/// </summary>
	private Prop bingqilin_prop;
	/// <summary>
	/// Set once the record-break tip has been returned, so getDisTip gives it at most once per run.
	/// </summary>
	private bool isTipDis = false;

	private ControllerScriptCS hControllerScriptCS;
	private CameraControllerCS hCameraControllerCS;

	/// <summary>
	/// Called by inPitDead, two seconds after FallinPit and right after setupDeathMenu(false).
	/// </summary>
	public Callback inPitDeadAction;
	/// <summary>
	/// 0 running, 1 set by pauseGame, 2 once Update has seen it, 3 set by resumeGame or relive;
	/// Update then clears bGamePaused and returns to 0.
	/// </summary>
	private int iPauseStatus;
	/// <summary>
	/// setupDeathMenu sets 1; the next Update clears every prop flag and moves to 2, and the frame
	/// after resets to 0.
	/// </summary>
	private int iDeathStatus;
	private bool bGameOver;
	/// <summary>
	/// Starts true; launchGame or playPao clears it when the run begins.
	/// </summary>
	private bool bGamePaused = true;
	/// <summary>
	/// Invoked by setupDeathMenu only when isPlayRelive is true.
	/// </summary>
	public Callback deadAction;
	/// <summary>
	/// Receives the hp amount of a Tiandian pickup after the energy is restored.
	/// </summary>
	public CallBackWithParams<int> addHpAction;

	/// <summary>
	/// Assigned in Start, so it is null for any code that reads it before this component starts.
	/// </summary>
	public static GameDataManager instance;
	 
	/// <summary>
	/// Kept between 0 and TotalCurrentEnergy by decrementEnergy.
	/// </summary>
	private int CurrentEnergy;
	private int TotalCurrentEnergy;

	private int refreshObsPowersDis = 500;

	private SenceDataManager senceDataManager;
	private DataManager dataManager;

	private int currentLevelScore;
	private float currentLevelDistance;
	private int currentLevelPumpkin;


	/// <summary>
	/// Filled in Start with one false entry per PowerUps value, so the indexer finds every key
	/// afterwards.
	/// </summary>
	private Dictionary<PowerUps, bool> propState;
	private List<Prop> userProps;


	/// <summary>
	/// Live run speed; speed effects overwrite it after saving the previous value in
	/// currentWalkSpeed.
	/// </summary>
	[HideInInspector]
	public float fCurrentWalkSpeed;

	// Umi Movement speeds and acceleration.
	//--------------------------------------Adjust the first time--------------------------------------
	public float fStartingWalkSpeed = 140.0f;
	/// <summary>
	/// Upper bound for the distance speed-up, and the speed SpeedUp and playPao switch to.
	/// </summary>
	public float fEndingWalkSpeed = 300.0f;

	//每隔多少米触发一次
	public float speedUpUnitDistance = 500.0f;
	//每次将walkSpeed提升的百分比
	public float fCurrentWalkAccleration = 0.05f;
	public float fJumpPropSpeed = 140.0f;
	public float quickslideSpeed = 800;
	//--------------------------------------Adjust the first time end--------------------------------------
	private gameGeneral gamegeneral;
	
	private Pool pool;

	private PatchesRandomizerCS patchesRandomizerCS;

	public GameObject magnetism;
	public GameObject powerupsCollider;

	public GameObject player;
	public CapsuleCollider playerFrontCollider;
	private SkinnedMeshRenderer playerRenderer;
	/// <summary>
	/// Original material colour read in Start; Twinkle keeps its RGB while toggling alpha, and
	/// playerTwinkle restores it.
	/// </summary>
	private Color playerMainColor;

	/// <summary>
	/// Parent of the decoration effect, whose child is named after Player.decoration; refreshZS
	/// rebuilds it.
	/// </summary>
	public Transform zs;
	/// <summary>
	/// Effect objects that play_fx finds by exact name and shows or hides.
	/// </summary>
	public List<Transform> fx_List;
	private Transform tPlyer;

	private GameUI gameUI;

    private Powersup powersup;

	#region

    /// <summary>
    /// Speed saved when an effect overrides fCurrentWalkSpeed; 0 means nothing is saved, which
    /// recoverySpeed and relive test before restoring.
    /// </summary>
    private float currentWalkSpeed;

    /// <summary>
    /// Last Prop resolved by TriggerPowerups; its duration times the effect just started.
    /// </summary>
    private Prop prop;


    /// <summary>
    /// How many speedUpUnitDistance steps have already raised the speed.
    /// </summary>
    private int speedUpTime = 0;

    /// <summary>
    /// Set in launchGame; endDapao reads its duration.
    /// </summary>
    private Prop dapao_prop;

    /// <summary>
    /// getDisTip shows a tip only when the floored distance equals one of these exactly.
    /// </summary>
    private List<int> disTiplist = new List<int>() { 
        1000,
        2500,
        5000,
        7500,
        10000,
        12500,
        15000,
        20000,
        25000, 
        30000 
    };
	#endregion

	/// <summary>
	/// True while the player is shielded: during Bianshen, SpeedUp, the shield and the blinking
	/// after a hit.
	/// </summary>
	bool protectState = false;

	void Start()
	{
		// Set first so other components can reach this manager as soon as Start runs.
		instance = this;
		tPlyer = transform;
		pool = GameObject.Find("_pool").GetComponent<Pool>();
		senceDataManager = GameObject.Find("_senceData").GetComponent<SenceDataManager>();
		dataManager = GameObject.Find("_data").GetComponent<DataManager>();
		patchesRandomizerCS = transform.GetComponent<PatchesRandomizerCS>();

		hCameraControllerCS = GameObject.Find("Main Camera").GetComponent<CameraControllerCS>();

		playerRenderer = player.GetComponent<SkinnedMeshRenderer>();
		playerMainColor = playerRenderer.renderer.material.GetColor("_Color");

		// Each effect is handed to the pool and then hidden, so play_fx starts from hidden
		// objects.
		for(int i=0; i<fx_List.Count; i++)
		{
			pool.getFXObjectByKey(fx_List[i].name, fx_List[i], Vector3.zero, Vector3.one, Vector3.zero);
			fx_List[i].gameObject.SetActive(false);
		}

		// 是否拥有火焰特效
		if(Util.isNew == false && (Player.getPropNumFromID(130001) > 0))
		{
			play_fx("fx_huoyan", true);
		}

		// Example: hp_add 0.2 and Player.hp 100 give FloorToInt(20) = 20, so CurrentEnergy and its
		// maximum become 120.
		int ex_blood = 0;
		// 是否拥有冰麒霖
		if(Player.getPropNumFromID(184001) > 0)
		{
			// Consumes one of the item before reading its data.
			Player.userPropFromID(184001);
			bingqilin_prop = dataManager.getPropbyID(184001);
			ex_blood = Mathf.FloorToInt((float)bingqilin_prop.Propertyvalue.prop_attribute.hp_add * Player.hp);
		}

		CurrentEnergy = Player.hp + ex_blood;
		TotalCurrentEnergy = CurrentEnergy;

		refreshZS();

		propState = new Dictionary<PowerUps, bool>();

		foreach (PowerUps s in PowerUps.GetValues(typeof(PowerUps)))
			propState.Add(s, false);

		hControllerScriptCS = transform.GetComponent<ControllerScriptCS>();
		userProps = new List<Prop>();
		magnetism.SetActive(false);
		// Powerup pickups are collected by the wider collider all run long in new-player mode.
		if (Util.isNew)
		{
			powerupsCollider.SetActive(true);
		}else{
			powerupsCollider.SetActive(false);
		}

		gamegeneral = GameObject.Find("gameGeneral").GetComponent<gameGeneral>();

		iPauseStatus = 0;
		iDeathStatus = 0;
		bGameOver = false;
		bGamePaused = true;
		isTipDis = false;

		gameUI = GameUI.instance;
	}


	/// <summary>
	/// Does nothing when zs already has a child named after Player.decoration; otherwise destroys
	/// every child and lets dataManager fill zs again.
	/// </summary>
	public void refreshZS()
	{
		int dec = Player.decoration;
		Transform zsFx = zs.FindChild(dec.ToString());
		if(zsFx == null)
		{
			if(zs.childCount > 0)
			{
				foreach(Transform child in zs)
				{
					GameObject.Destroy(child.gameObject);
				}
			}
			dataManager.inPlyaer_zs(zs);
		}
	}

	public void CollectPumpkin(int pumpkin, int score)
	{
		currentLevelPumpkin += pumpkin;
		currentLevelScore += score;
	}




	public void TriggerPowerups(PowerUps powerUps, GameObject collision = null, Prop p = null)
	{

        // Either a collided pickup or an inventory Prop; when both or neither are given, powersup
        // and prop keep their values from the previous call.
        if(collision != null && p == null)
        {
            powersup = senceDataManager.getPowersupElement(collision.name);
            prop = dataManager.getPropbyObjName(collision.transform.root.name);
        }else if (collision == null && p != null)
        {
            powersup = senceDataManager.getPowersupElement(p.objname);
            prop = p;
        }

		if(powerUps.Equals(PowerUps.Pumpkin))
		{
			// With DoubleScore active this adds the pickup's values once here and again in the
			// common add below, doubling them.
			if(getPropState(PowerUps.DoubleScore))
			{
				currentLevelPumpkin += powersup.pumpkin;
				currentLevelScore += powersup.score;
			}

		}else if (powerUps.Equals(PowerUps.Xiaopingguo ))
		{
			if(getPropState(PowerUps.DoubleScore))
			{
				currentLevelPumpkin += powersup.pumpkin;
				currentLevelScore += powersup.score;
			}
		}else if (powerUps.Equals(PowerUps.Tiandian))
		{	
			// At full energy the pickup is ignored entirely: no score, effect, sound or pool
			// collection.
			if(CurrentEnergy == TotalCurrentEnergy){
				return;
			}
			// A negative amount heals; decrementEnergy clamps the result to TotalCurrentEnergy.
			decrementEnergy(-powersup.hp);
			addHpAction(powersup.hp);
			play_fx("fx_hp", true);	
			Invoke("closeAddblood",2f);
		}else if (powerUps.Equals(PowerUps.Bianshen))
		{	
			// Allowed only from the Base animation layer and when no Bianshen is running.
			if(!hControllerScriptCS.aLayer.Equals(AnimLayer.Base)){
				return;
			}
			if(propState[PowerUps.Bianshen]){
				return;
			}
            if(prop == null)
            {
                return;
            }

			// The running shield is hidden and its coroutine stopped, so it cannot clear
			// protectState mid-Bianshen.
			if(protectState)
			{
				play_fx("fx_baohuzhao",false);
				StopCoroutine("deleteBaohuzhao");
			}

			gameUI.cancelAllCoroutine();
			gameUI.CancelInvoke("PlayerBase");

			player.SetActive(false);
			zs.gameObject.SetActive(false);
			playerFrontCollider.enabled = false;
			hControllerScriptCS.aLayer = AnimLayer.Dayang;
			hCameraControllerCS.StartCameraTurnByY(-90, 2f, 0f, null);

			// Protection lasts until BianshenEnd, which also hands over to a fresh shield.
			protectState = true;
			propState[powerUps] = true;
			StartCoroutine(BianshenEnd(prop.Propertyvalue.duration));
		}else if (powerUps.Equals(PowerUps.Magnetism))
		{	
			if(propState[PowerUps.Bianshen]){
				return;
			}
            if(prop == null)
            {
                return;
            }
			if(hControllerScriptCS.aLayer.Equals(AnimLayer.Feichuan)){
				return;
			}
			// Cancelling the pending end lets a repeated pickup restart the full duration.
			if(magnetism.activeSelf){
				CancelInvoke("EndMagnetism");
			}
			propState[PowerUps.Magnetism] = true;
			powerupsCollider.SetActive(true);

			// 道具提示
			gameUI.ShowPrompt(prop.item_icon, prop.name);

			//进度条
			gameUI.ShowPropTime(prop.Propertyvalue.duration, prop.item_icon);

			magnetism.SetActive(true);
			Invoke("EndMagnetism", prop.Propertyvalue.duration);
		}else if (powerUps.Equals(PowerUps.DoubleScore))
		{	
			if(propState[PowerUps.Bianshen]){
				return;
			}
            if(prop == null)
            {
                return;
            }

			// 道具提示
			gameUI.ShowPrompt(prop.item_icon, prop.name);

			//进度条
			gameUI.ShowPropTime(prop.Propertyvalue.duration, prop.item_icon);

			powerupsCollider.SetActive(true);
			propState[powerUps] = true;
			// The pending end is cancelled so a renewed double score runs its full duration.
			CancelInvoke("EndDoubleScore");
			Invoke("EndDoubleScore", prop.Propertyvalue.duration);
		}else if (powerUps.Equals(PowerUps.SpeedUp))
		{	
			// Blocked during Bianshen or while a Jump still holds the saved speed.
			if(propState[PowerUps.Bianshen] || propState[PowerUps.Jump]){
				return;
			}
            if(prop == null)
            {
                return;
            }

			// recoverySpeed must run before the speed is saved; otherwise currentWalkSpeed would
			// store a boosted speed instead of the normal one. It runs before the shield below
			// takes over, so the shield an ended speed-up opens cannot clear it mid-boost.
			recoverySpeed();
			// An existing shield or hit-blink is ended first, so its own timer cannot clear
			// protectState during the boost.
			if(protectState){
				play_fx("fx_baohuzhao",false);
				StopCoroutine("deleteBaohuzhao");
				playerTwinkle();
			}
			protectState = true;

			// 道具提示
			gameUI.ShowPrompt(prop.item_icon, prop.name);

			//进度条
			gameUI.ShowPropTime(prop.Propertyvalue.duration, prop.item_icon);

			propState[powerUps] = true;
			currentWalkSpeed = fCurrentWalkSpeed;
			fCurrentWalkSpeed = fEndingWalkSpeed;
			hCameraControllerCS.StartCameraScale(60, 1f, 0f, null);
			Invoke("EndSpeedUp", prop.Propertyvalue.duration);
		}else if (powerUps.Equals(PowerUps.QuickSlide))
		{
			if(propState[PowerUps.Bianshen]){
				return;
			}
			recoverySpeed();
			propState[powerUps] = true;
			currentWalkSpeed = fCurrentWalkSpeed;
			fCurrentWalkSpeed = quickslideSpeed;
			hControllerScriptCS.quickSlide ();
			// Time to cover 300 units at the slide speed; with quickslideSpeed 800 this is 0.375
			// seconds.
			float t = 300f / fCurrentWalkSpeed;
			Invoke("EndQuickSlide",  t);
		}else if (powerUps.Equals(PowerUps.Jump))
		{	
			if(propState[PowerUps.Bianshen]){
				return;
			}
			recoverySpeed();
			propState[powerUps] = true;
            // Reads the spring animation from the collided pickup; no timer ends Jump,
            // recovySpeedInJump restores its speed.
            Animation animation = collision.GetComponent<PowerupScriptCS>().animation;
            if (animation)
            {
                animation.CrossFade("spring", 0.1f);
            }
			play_fx("fx_huichen01", false);
			currentWalkSpeed = fCurrentWalkSpeed;
			fCurrentWalkSpeed = fJumpPropSpeed;
			hControllerScriptCS.starinPropJumpFlag ();
		}



		// 统一加分
		currentLevelPumpkin += powersup.pumpkin;
		currentLevelScore += powersup.score;


		// Deactivating before activating makes the effect object go through activation again even
		// if it was already shown.
		play_fx(powersup.fx, false);
		play_fx(powersup.fx, true);
		dataManager.Play(powersup.music);

        if (collision != null)
        {
            // Jump and QuickSlide pickups stay in the scene instead of going back to the pool.
            if (powerUps != PowerUps.Jump && powerUps != PowerUps.QuickSlide)
            {
                pool.CollectItem(collision.gameObject);
            }            
        }

        // A collided pickup that also came with a Prop is only recorded; an inventory Prop alone
        // is consumed.
        if (p != null)
        {
            if(collision != null)
            {
                Player.recordUsePorp(prop.item_id);
            }else{
                Player.userPropFromID(p.item_id);
            }
        }
        
	}


	/// <summary>
	/// Restores the player after the Prop duration and gives three more seconds of shield.
	/// </summary>
	IEnumerator BianshenEnd(float t){
		yield return new WaitForSeconds(t);
		playerFrontCollider.enabled = true;
		player.SetActive(true);
		zs.gameObject.SetActive(true);
		setPropState(PowerUps.Bianshen, false);
		protectState = false;
		hControllerScriptCS.aLayer = AnimLayer.Base;
		hCameraControllerCS.ResetAllCameraControl();
		openBaohuzhao();
	}


	private void EndQuickSlide()
	{
	    // Restores the saved speed and sets the marker back to 0.
	    fCurrentWalkSpeed = currentWalkSpeed;
        currentWalkSpeed = 0f;
		propState[PowerUps.QuickSlide] = false;
		hControllerScriptCS.stopQuickSlide ();
		hControllerScriptCS.switchStrafeToSprint ();
	}

	void recoverySpeed(){
        
        // Nothing is saved, so no effect is holding the speed.
        if (currentWalkSpeed.Equals(0))
        {
            return;
        }

        //（1）	若在击飞状态使用道具，立刻解除击飞状态并本次道具生效，其他状态持续时间刷新。
        if (propState[PowerUps.Jump])
        {
            recovySpeedInJump();
        }
        //（2）	若在快速滑行状态再次使用飞行效果，立刻解除快速滑行并飞行，其他状态持续时间刷新。
        else if (propState[PowerUps.QuickSlide])
        {
            // Cancelling first stops the timer from running the end a second time and overwriting
            // the speed.
            CancelInvoke("EndQuickSlide");
            EndQuickSlide();
        }
        //（3）	若在跑步状态（包括加速）再次使用飞行效果，立刻解除跑步状态（包括加速）并飞行，其他状态持续时间刷新。
        else if (propState[PowerUps.SpeedUp])
        {
            CancelInvoke("EndSpeedUp");
            EndSpeedUp();
        }
	}
	void closeAddblood(){
		play_fx("fx_hp", false);
	}
	public void recovySpeedInJump(){
		if(!getPropState(PowerUps.Jump)){
			return;
		}
		setPropState(PowerUps.Jump, false);
		fCurrentWalkSpeed = currentWalkSpeed;
		currentWalkSpeed = 0f;
	}


	public void EndMagnetism()
	{
		propState[PowerUps.Magnetism] = false;
		powerupsCollider.SetActive(false);
		magnetism.SetActive(false);
	}

	private void EndDoubleScore()
	{
		powerupsCollider.SetActive(false);
		
		propState[PowerUps.DoubleScore] = false;
	}
	
	private void EndSpeedUp()
	{
		propState[PowerUps.SpeedUp] = false;
		
		while (fCurrentWalkSpeed != currentWalkSpeed)
		{
			fCurrentWalkSpeed = Mathf.Lerp(fCurrentWalkSpeed, currentWalkSpeed, Time.time);
		}
		// Clears the marker so recoverySpeed and relive know no speed is saved.
		currentWalkSpeed = 0f;
		//关闭火焰动画
		play_fx("fx_jiasuhuoyan", false);
		openBaohuzhao();
		hCameraControllerCS.ResetAllCameraControl();
	}
	public void openBaohuzhao(){
		protectState = true;
		play_fx("fx_huichen01",true);
		play_fx("fx_baohuzhao",true);
		// Started by name so StopCoroutine("deleteBaohuzhao") elsewhere can cancel it.
		StartCoroutine("deleteBaohuzhao");
	}



	public bool getPropState(PowerUps type)
	{
		// Returns false before Start has built the dictionary.
		if (propState == null)
			return false;
		return propState[type];
	}

	public void setPropState(PowerUps type, bool state)
	{
		propState[type] = state;
	}

	public void stopAllProp()
	{
		// Only clears flags; saved speed and pending ends are left as they are.
		foreach (PowerUps s in PowerUps.GetValues(typeof(PowerUps)))
			propState[s] = false;
	}

	public void setCurrentLevelDistance(float d)
	{
		// Example with defaults: at d = 500, t = 1 > 0, so 140 becomes 147; at 1000 it becomes
		// 154.35. The cap is checked before multiplying, so the last step can pass 300.
		int t = Mathf.FloorToInt(d/speedUpUnitDistance);
		if(fCurrentWalkSpeed < fEndingWalkSpeed && t > speedUpTime)
		{
			speedUpTime = t;
			fCurrentWalkSpeed = fCurrentWalkSpeed * (1.0f + fCurrentWalkAccleration);  
		}

		currentLevelDistance = d;
        string tipDis = getDisTip(Mathf.FloorToInt(currentLevelDistance));

        if (!string.IsNullOrEmpty(tipDis))
        {
            gameUI.showDis(tipDis);
        }
	}

	public bool getProtectState {
		get{ 
			return protectState;
		}
	}


	public void collidedWithObstacle(int blood)
	{
		protectState = true;
		decrementEnergy(blood);
		hCameraControllerCS.setCameraShakeImpulseValue(5);
		if(CurrentEnergy > 0)
		{
			// The player blinks every 0.2 seconds; after 2 seconds playerTwinkle stops the
			// blinking and clears protectState.
			InvokeRepeating("Twinkle", 0f, 0.2f);
			Invoke("playerTwinkle", 2f);	
		}
		
	}

	private void Twinkle()
	{
		float alph = playerRenderer.material.GetColor("_Color").a;
		// Alternates alpha between 1 and 50/255 on each call.
		if(alph.Equals(1))
		{
			playerRenderer.material.SetColor("_Color", new Color(playerMainColor.r, playerMainColor.g, playerMainColor.b, 50f/255f));
		}else{
			playerRenderer.material.SetColor("_Color", new Color(playerMainColor.r, playerMainColor.g, playerMainColor.b, 1f));
		}
	}

	private void playerTwinkle()
	{
		protectState = false;
		playerRenderer.material.SetColor("_Color", playerMainColor);
		CancelInvoke("Twinkle");
		CancelInvoke("playerTwinkle");
	}

	//pauseGame iPauseStatus = 1，update iPauseStatus = 2
	public void pauseGame() {
		bGamePaused = true;
		iPauseStatus = 1;
		dataManager.stopAllAudio();

		// Writes stored preferences to disk when the game pauses.
		PlayerPrefs.Save();
	}

    public IEnumerator playPao()
    {
        // The run starts after a one-second delay, at fEndingWalkSpeed with the previous speed
        // saved.
        yield return new WaitForSeconds(1f);
        play_fx("fx_huoyan", false);
        dataManager.Play(DataManager.DAPAO_SOUND); 
        bGamePaused = false;
        hControllerScriptCS.playDapao();
        currentWalkSpeed = fCurrentWalkSpeed;
        fCurrentWalkSpeed = fEndingWalkSpeed;
        play_fx("fx_qiliu", true);
        hControllerScriptCS.launchGame();
        hCameraControllerCS.launchGame();
        StartCoroutine(endDapao());
    }

    IEnumerator endDapao()
    {
        yield return new WaitForSeconds((float)dapao_prop.Propertyvalue.duration);

        fCurrentWalkSpeed = currentWalkSpeed;
        currentWalkSpeed = 0f;
        hControllerScriptCS.endDapao();
        play_fx("fx_qiliu",false);
        openBaohuzhao();
    }
	
	public void launchGame() {
        // If the player owns item 130001, one is consumed and playPao starts the run instead of
        // the lines below.
        if(!Util.isNew)
        {
            if (Player.getPropNumFromID(130001) > 0)
            {
                Player.userPropFromID(130001);
                dapao_prop = dataManager.getPropbyID(130001);
                play_fx("fx_huoyan", true);
                hControllerScriptCS.aLayer = AnimLayer.Dapao;
                StartCoroutine(playPao());
                return;
            }
        }

		bGamePaused = false;
		hControllerScriptCS.launchGame();
		hCameraControllerCS.launchGame();
		play_fx("fx_huichen01", true);
	}

	public void setupDeathMenu(bool isPlayRelive) {
		bGameOver = true;
		bGamePaused = true;
		iDeathStatus = 1;


		if(isPlayRelive)
		{
			deadAction();
		}
		// Cancels every pending Invoke on this component, including effect ends, hit blinking and
		// closeAddblood.
		CancelInvoke();
		
		gameUI.cancelAllCoroutine();
	}
	
	public void resumeGame() {
		// Takes effect on the next Update.
		iPauseStatus = 3;
	}
	
	public void relive() {
		iPauseStatus = 3;
		iDeathStatus = 0;
		// Refills to Player.hp without the bonus from Start; TotalCurrentEnergy is unchanged.
		CurrentEnergy = Player.hp;
		// A speed effect whose end death cancelled gives back the speed it saved.
		if (!currentWalkSpeed.Equals(0))
		{
			fCurrentWalkSpeed = currentWalkSpeed;
			currentWalkSpeed = 0f;
			play_fx("fx_jiasuhuoyan", false);
			hCameraControllerCS.ResetAllCameraControl();
		}
		hCameraControllerCS.launchGame();
		playerFrontCollider.enabled = true;
		bGameOver = false;

		// 无敌
		openBaohuzhao();
	}
	IEnumerator deleteBaohuzhao(){
		yield return new WaitForSeconds(3f);
		play_fx("fx_baohuzhao",false);
		protectState = false;
		// Clears protectState after three seconds unless stopped earlier.
		StopCoroutine("deleteBaohuzhao");
	}

	public bool isGamePaused() {
		return bGamePaused;
	}

	public void addScore(int score)
	{
		currentLevelScore += score;
	}

	public void play_fx(string name, bool isPlay)
	{
		// Unknown names are ignored.
		Transform fx_temp = fx_List.Find(t => t.name.Equals(name));
		if(fx_temp){
			fx_temp.gameObject.SetActive(isPlay);
		}
	}
	
	public void FallinPit()
	{
		CurrentEnergy = 0;
		playerFrontCollider.enabled = false;
		hControllerScriptCS.setPitFallLerpValue(Time.time);
		hControllerScriptCS.setPitFallForwardSpeed(hControllerScriptCS.getCurrentForwardSpeed());
		hControllerScriptCS.InPit();
		pauseGame();
		
		// Moves the player far below the level; the death menu follows two seconds later through
		// inPitDead.
		tPlyer.position = new Vector3(0,-10000,0);
		
		Invoke("inPitDead", 2f);
	}
	
	void inPitDead()
	{
		setupDeathMenu(false);
		inPitDeadAction();
	}

    private string getDisTip(int dis)
    {
        string myDis = null;

        // A milestone tip takes priority; the record tip needs a stored best above 0 and a
        // distance beyond it.
        if (dis > 0 && disTiplist.Contains(dis))
        {
            myDis = string.Format("{0}米啦!", dis);
        }else if (Player.singleDistance > 0)
        {
            if (!isTipDis && dis > Player.singleDistance)
            {
                myDis = "打破最高纪录!";
                isTipDis = true;
            }
        }
        return myDis;
    }

    #region getter setter
	public int CurrentLevelScore {
		get {
			// Example: a score of 320 and distance 1234.7 give 320 + 1234 = 1554.
			return this.currentLevelScore + CurrentLevelDistance;
		}
	}

	public int CurrentLevelDistance
	{
		get
		{
			return Mathf.FloorToInt(currentLevelDistance);
		}
	}
	public int CurrentLevelPumpkin {
		get {
			return this.currentLevelPumpkin;
		}
	}

	
	public float StartingWalkSpeed {
		get {
			return this.fStartingWalkSpeed;
		}
	}

	public int getRefreshObsPowersDis {
		get {return refreshObsPowersDis;}
	}



    public void setEnergy(int e){
        CurrentEnergy = e;
        TotalCurrentEnergy = e;
    }
	public int getCurrentEnergy() {
		return CurrentEnergy;
	}	

	public int getTotleCurrentEnergy() {
		return TotalCurrentEnergy;
	}	

	public bool isEnergyZero() {
		// True at 0; decrementEnergy never leaves the value below 0.
		return CurrentEnergy <= 0 ? true : false;
	}

	public void decrementEnergy(int iValue) {
		// Example: maximum 100, current 90, decrementEnergy(-30) gives 120, clamped to 100.
		CurrentEnergy -= iValue;

		// 死亡处理
		if(CurrentEnergy <= 0)
		{
			// At zero energy the magnet effect ends and the front collider is disabled.
			CurrentEnergy = 0;
			EndMagnetism();
			playerFrontCollider.enabled = false;
		}
        if (CurrentEnergy > TotalCurrentEnergy)
        {
            CurrentEnergy = TotalCurrentEnergy;
        }
	}
	#endregion

	void Update() {
		if (iPauseStatus.Equals(1)) {
			iPauseStatus = 2;
		}else if (iPauseStatus.Equals(3)) {
			bGamePaused = false;
			iPauseStatus = 0;
		}

		if (iDeathStatus.Equals(1)) {
			stopAllProp();
			iDeathStatus = 2;
		}else if (iDeathStatus.Equals(2)) {
			iDeathStatus = 0;
		}

		// Nothing else happens per frame; paused or running, only the status codes above advance.
		if (bGamePaused) {
			return;
		}



		

	}




}
