/*
 * Drives a lane-based runner character in Unity. Update reads swipes and turns them into lane
 * changes, jumps, ducks and dives by setting request flags such as bJumpFlag. FixedUpdate then
 * advances the player along a checkpoint path, places it across lanes and, using a downward line
 * cast, on the ground or on a simple jump arc, before consuming those flags and syncing Animator
 * parameters, effects and footstep audio. The aLayer property swaps the active Animator layer, the
 * visible weapon object and the music when the mount changes. Start must run first because every
 * other method uses the components and child transforms it fetches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ControllerScriptCS : MonoBehaviour {

	public Callback newGuideSwipAction;
	/// <summary>
	/// Order matters here: the checks read _aLayer before it is overwritten, so leaving Feichuan
	/// calls openBaohuzhao and disables powerupsCollider, while entering Feichuan enables it.
	/// </summary>
	public AnimLayer aLayer{
		get{
			return _aLayer;
		}
		set{
			if (value.Equals (AnimLayer.Feichuan)) {
				gameDataManager.powerupsCollider.SetActive (true);
			}
			if (_aLayer.Equals (AnimLayer.Feichuan)) {
				gameDataManager.openBaohuzhao ();
				gameDataManager.powerupsCollider.SetActive (false);
			}
			SetAnimLayerWeight (value);
			_aLayer = value;
		}
	}
	/// <summary>
	/// Holds default(AnimLayer) until Start assigns aLayer, so that first assignment compares
	/// against the default value.
	/// </summary>
	private AnimLayer _aLayer;

	/// <summary>
	/// Indexed by (int)layer - 1: element 0 is the weapon for the layer whose value is 1, and
	/// layers with value 0 show no weapon.
	/// </summary>
	public List<Transform> weaponLists = new List<Transform>();

	private Transform tPlayer;

	private Transform tPlayerRotation;

	private GameDataManager gameDataManager;

	private Animator aPlayerMecAnim;

	private Vector3 v3DefaultPlayerAnimPosition;

	private Vector3 v3DefaultPlayerAnimRotation;

	private Vector3 v3BNCDefaultScale;

	private Vector3 v3BFCDefaultScale;

	private float tCurrentAngle;

	private float fCurrentUpwardVelocity;

	private float fCurrentHeight;

	private float fContactPointY;

	/// <summary>
	/// Used both as the launch velocity and as the symmetric clamp on vertical velocity; 120 for a
	/// normal jump, 300 for a prop jump.
	/// </summary>
	private float fJumpPush;

	private float fDefaultJumpPush = 120f;

	private float fPropJumpPush = 300f;

	private bool bFallFlag;

	private bool bInAir;

	private bool bJumpFlag;

	private bool bInJump;

	private bool bDiveFlag;

	private bool bExecuteLand;
	
	private bool bInStrafe;
	
	private bool bInDuck;

	private bool bInPropJump;

	private bool bInPropJumpFlag;

	private float fForwardAccleration;

	/// <summary>
	/// Path distance advanced per fixed step, not per second; setForwardSpeed eases it toward walk
	/// speed times fixedDeltaTime.
	/// </summary>
	private float fCurrentForwardSpeed = 0.5f;

	/// <summary>
	/// Lateral position in lane units, from -1 to 1, which calculateHorizontalPosition slides
	/// toward iLanePosition.
	/// </summary>
	private float fCurrentStrafePosition;

	private float fSpeedMultiplier = 10f;

	private Transform tBlobShadowPlane;

	private Vector3 CurrentDirection;

	private PatchesRandomizerCS hPatchesRandomizerCS;

	private CheckPointsMainCS hCheckPointsMainCS;

	private CameraControllerCS hCameraControllerCS;

	private DataManager dataManager;

	private RaycastHit hitInfo;
	
	private bool bGroundhit;

	private bool JumpAnimationFirstTime = true;
	
	private float fHorizontalDistance;

	private float fCurrentDistance;

	private float fPitFallLerpValue;

	private float fPitFallForwardSpeed;

	private float fPitPositionX;

	private float fDeathAnimStartTime;
	
	private int iDeathAnimEndTime = 3;

	private bool bMouseReleased = true;
	
	private bool bControlsEnabled = true;

	/// <summary>
	/// World units per lane: lane 1 gives -1 * 17 = -17, inside the ±20 clamp applied afterwards.
	/// </summary>
	private float LeftRrightMove = 17f;

	private float fCurrentDistanceOnPath = 50f;
	private SwipeControlsCS swipeLogic;
	/// <summary>
	/// Lanes the player may enter. Starts as -1, 0, 1; a lane removed from the list blocks swipes
	/// into it until IniLimitLanes refills it.
	/// </summary>
	public List <int> iLimitlanes;
	private int iLanePosition = 0;
	/// <summary>
	/// Lane before the last successful swipe; focuseWall restores it.
	/// </summary>
	private int iLastLanePosition;
	private bool isInPit = false;
	
	public enum ControlType
	{
		Swipe = 1,
		Gyro,
	}
	
	enum StrafeDirection
	{
		Strafe_Left,
		Strafe_Right,
	}
	
	private bool swipeControlsEnabled = true;
	/// <summary>
	/// One buffered swipe, replayed by swipeControlsUpdate while bDirectionQueueFlag is set.
	/// </summary>
	private SwipeDirection directionQueue = SwipeDirection.Null;
	private SwipeDirection currentdirectionQueue;
	private SwipeDirection lastdirectionQueue;
	private bool bDirectionQueueFlag = false;

	/// <summary>
	/// Assigned in Start, so it refers to the most recently started instance.
	/// </summary>
	public static ControllerScriptCS intance;

	/// <summary>
	/// True from Relive until the Animator reaches Base.Run, which suppresses the energy death
	/// check in Update.
	/// </summary>
	private bool isRelive;
	
	void Start()
	{

		intance = this;
		iLimitlanes = new List <int>();
		iLimitlanes.AddRange (new int[]{-1,0,1});
		hPatchesRandomizerCS = this.transform.GetComponent<PatchesRandomizerCS>();
		hCheckPointsMainCS = this.transform.GetComponent<CheckPointsMainCS>();
		hCameraControllerCS = GameObject.Find("Main Camera").GetComponent<CameraControllerCS>();
		swipeLogic = this.transform.GetComponent<SwipeControlsCS>();
		gameDataManager = this.transform.GetComponent<GameDataManager>();
		dataManager = GameObject.Find("_data").GetComponent<DataManager>();

		tPlayer = this.transform;
		tPlayerRotation = this.transform.Find("PlayerRotation");

		fContactPointY = tPlayer.position.y;


		aPlayerMecAnim = (Animator)this.transform.Find("PlayerRotation/PlayerMesh/Prisoner(MecAnim)").GetComponent(typeof(Animator));
		v3DefaultPlayerAnimPosition = aPlayerMecAnim.transform.localPosition;
		v3DefaultPlayerAnimRotation = aPlayerMecAnim.transform.localEulerAngles;
		
		tBlobShadowPlane = this.transform.Find("BlobShadowPlane");
		// Starts in the Dapao layer only when the player is not new and owns at least one prop
		// with ID 130001.
		if (!Util.isNew && Player.getPropNumFromID(130001) >0) {
			aLayer = AnimLayer.Dapao;
		}else{
			aLayer = AnimLayer.Base;
		}
		
		
		bInAir = false;

		fJumpPush = fDefaultJumpPush;

		fCurrentDistance = 0;
		tCurrentAngle = 0;

		fPitFallLerpValue = 0;
		fPitFallForwardSpeed = 0;
		fPitPositionX = 0;

		fDeathAnimStartTime = 0;

		bGroundhit = false;
		bJumpFlag = false;
		bInJump = false;

		fCurrentUpwardVelocity = 0f;
		fCurrentHeight = 0f;

		bDirectionQueueFlag = false;
		directionQueue = SwipeDirection.Null;

		iLanePosition = 0;

		gameDataManager.fCurrentWalkSpeed = gameDataManager.StartingWalkSpeed;
		// A stored value equal to ControlType.Swipe (1) selects swipe; any other value, including
		// the 0 written for tilt, selects tilt. When no value is stored, the current default is
		// saved.
		if (PlayerPrefs.HasKey("ControlsType"))
		{
			swipeControlsEnabled = (PlayerPrefs.GetInt("ControlsType") == (int)ControlType.Swipe ? true : false);

		}
		else
		{
			PlayerPrefs.SetInt("ControlsType", swipeControlsEnabled ? (int)ControlType.Swipe : 0);
			
		}

	}

	/// <summary>
	/// Gravity in velocity units per second, subtracted every fixed step in setCurrentJumpHeight.
	/// </summary>
	int getAccleration(){
		return 250;
	}

	public bool isSwipeControlEnabled()
	{
		return swipeControlsEnabled;
	}
	
	public void toggleSwipeControls(bool state)
	{
		swipeControlsEnabled = state;
		PlayerPrefs.SetInt("ControlsType", (state ? (int)ControlType.Swipe : 0));
		PlayerPrefs.Save();
	}
	
	public void launchGame(){
		aPlayerMecAnim.SetBool ("RunAnim", true);
		if (aLayer.Equals (AnimLayer.Dapao)) {
			// In Dapao the weapon for that layer, shown by SetAnimLayerWeight, is hidden again at
			// launch.
			weaponLists[(int)aLayer-1].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// While energy is zero, DeathScene runs every frame; Update returns only after the death timer
	/// expires. The strafe bools are cleared every frame, so strafePlayer's flags last only one
	/// frame.
	/// </summary>
	void Update()
	{
		
		
		
		if (gameDataManager.isGamePaused()) {
			return;
		}
		if (gameDataManager.isEnergyZero () && !isInPit && !isRelive) {
			if(DeathScene ())
			{
				return;
			}
		}

		aPlayerMecAnim.SetBool("StrafeLeftAnim", false);
		aPlayerMecAnim.SetBool("StrafeRightAnim", false);
		
		if (bControlsEnabled)
		{

			swipeControlsUpdate() ;		

			
		}

	
	}
	
	/// <summary>
	/// Resets the mesh's local pose each step, discarding any offset the animation applied. The
	/// order matters: movement runs first, and landing inside SetTransform can clear bInAir. Jump
	/// and prop-jump requests are consumed last, so their motion starts on the next step.
	/// </summary>
	void FixedUpdate()
	{
		aPlayerMecAnim.transform.localPosition = v3DefaultPlayerAnimPosition;
		aPlayerMecAnim.transform.localEulerAngles = v3DefaultPlayerAnimRotation;

		if (isRelive) {
			if (aPlayerMecAnim.GetCurrentAnimatorStateInfo ((int)aLayer).IsName ("Base.Run")) {
					isRelive=false;
					aPlayerMecAnim.SetBool ("ResurrectionAnim", false);
				gameDataManager.relive();
			}
		}
		
		if (gameDataManager.isGamePaused() || !bControlsEnabled)
			return;

		setForwardSpeed();

		SetTransform();

		setShadow();

		if (!bInAir) {
			// bExecuteLand is set when a jump, fall or prop jump begins. The first grounded step
			// afterwards plays the landing effects and sound once and restores the jump speed;
			// every other grounded step plays footsteps.
			if (bExecuteLand) {
				aPlayerMecAnim.SetInteger ("InAirAnim", 0);
				bExecuteLand = false;
				JumpAnimationFirstTime = true;

			
				gameDataManager.play_fx ("fx_tanshe", false);
				if (aLayer.Equals (AnimLayer.Base)) {
					if(bInDuck){
						gameDataManager.play_fx ("fx_huichen01", false);
					}else{
						gameDataManager.play_fx ("fx_huichen01", true);
					}
				} else {
					gameDataManager.play_fx ("fx_huichen01", false);
				}
				dataManager.Play (DataManager.ONLAND_SOUND);
				

				gameDataManager.recovySpeedInJump();
			} else {
				playAudioFoot();
			}
		}else{
			aPlayerMecAnim.SetBool ("RunAnim", false);
			stopDuck();
			if(bInPropJump){
				// The prop-jump request flag is cleared here, on the first airborne step after the
				// jump started.
				bInPropJumpFlag = false;
				startInAir ();

			}else if (bInJump) {
				
				JumpAnimationFirstTime=false;
				bInDuck=false;
				// A fall from an edge uses JumpAnim 2 and an ordinary jump uses 1. bFallFlag is
				// cleared once it has been used.
				if(bFallFlag){
					startJump (2);
					bFallFlag = false;
				}else{
					startJump ();
				}
			} else {
				stopInAir ();
				stopJump();
			}
		}

		if (bInPropJumpFlag) {
				bExecuteLand =true;
				bInPropJump = true;
				bInAir = true;
				fJumpPush = fPropJumpPush;
				fCurrentUpwardVelocity = fJumpPush;
				fCurrentHeight = tPlayer.position.y;
		}
		// Only Base, Huaban, Kart and Dahuangma actually jump. Other layers still set
		// bExecuteLand, so the landing effects play on the next grounded step.
		if (bJumpFlag) {
   			bJumpFlag = false;
			bExecuteLand =true;
			if(aLayer.Equals(AnimLayer.Base) || aLayer.Equals(AnimLayer.Huaban) || aLayer.Equals(AnimLayer.Kart)|| aLayer.Equals(AnimLayer.Dahuangma)){
				bInJump=true;
				bInAir = true;
				fJumpPush = fDefaultJumpPush;
				fCurrentUpwardVelocity = fJumpPush;
				fCurrentHeight = tPlayer.position.y;
			}
		}

	
	}

	/// <summary>
	/// Base plays footsteps only while not ducking. Layers not listed here, such as Huaban and
	/// Dapao, play none.
	/// </summary>
	void playAudioFoot()
	{
		if (aLayer.Equals (AnimLayer.Base)) {
			if (!isPlayingDuck ()) {
				dataManager.PlayFootAudio (DataManager.PLAYERFOOT_SOUND);
			}
		} else if (aLayer.Equals (AnimLayer.Kart)) {
			dataManager.PlayFootAudio (DataManager.KARTFOOT_SOUND);
		}else if (aLayer.Equals (AnimLayer.Dahuangma)) {
			dataManager.PlayFootAudio (DataManager.DAHUANGMAFOOT_SOUND);
		}else if (aLayer.Equals (AnimLayer.Dayang)) {
			dataManager.PlayFootAudio (DataManager.DAYANGFOOT_SOUND);
		}else if (aLayer.Equals (AnimLayer.Feichuan)) {
			dataManager.PlayFootAudio (DataManager.FEICHUANFOOT_SOUND);
		}
	}

	void setShadow()
	{
		// Tilts the shadow to the last ground normal, keeps it 0.7 above the contact height and
		// copies the player's yaw.
		tBlobShadowPlane.up = hitInfo.normal;

		tBlobShadowPlane.position = new Vector3(tBlobShadowPlane.position.x, (fContactPointY + 0.7f), tBlobShadowPlane.position.z);

		tBlobShadowPlane.localEulerAngles = new Vector3(tBlobShadowPlane.localEulerAngles.x, tPlayerRotation.localEulerAngles.y, tBlobShadowPlane.localEulerAngles.z);

	}
	
	/// <summary>
	/// Does nothing until a patch has length. Level distance is reported as path distance divided
	/// by 12. The line cast runs from 5 above to 500 below the desired position, against layer mask
	/// 512, which is layer 9 only.
	/// </summary>
	void SetTransform()
	{
		
		if (hPatchesRandomizerCS.CurrentpatchLength == 0)
			return;

		int iStrafeDirection = (int) getLeftRightInput();
		
		fCurrentDistanceOnPath = hCheckPointsMainCS.SetNextMidPointandRotation(fCurrentDistanceOnPath, fCurrentForwardSpeed);
		
		fCurrentDistance = fCurrentDistanceOnPath + hPatchesRandomizerCS.getCoveredDistance();
		gameDataManager.setCurrentLevelDistance(fCurrentDistance/12);

		tCurrentAngle = hCheckPointsMainCS.getCurrentAngle();

		tPlayerRotation.localEulerAngles = new Vector3(tPlayerRotation.localEulerAngles.x, -tCurrentAngle, tPlayerRotation.localEulerAngles.z);

		CurrentDirection = hCheckPointsMainCS.getCurrentDirection();

		#region Intersect Point
		// Horizontal Transform
		Vector3 Desired_Horzontal_Pos = calculateHorizontalPosition(iStrafeDirection);
		
		// Botom Intersect Point
		bGroundhit = Physics.Linecast((Desired_Horzontal_Pos + new Vector3(0, 5, 0)), (Desired_Horzontal_Pos + new Vector3(0, -500, 0)),out hitInfo, 512);

		// Inside a pit, fContactPointY is frozen. Feichuan and Dapao ease the contact height
		// toward 100 and 200. Ground more than 40 below the cast start starts a fall with zero
		// velocity, unless the player is already jumping or holds the Jump powerup. Otherwise the
		// contact height drops at 90 per second, bounded by the hit point: from 10 with the hit at
		// 0 and dt 0.02, it becomes 8.2.
		if(bGroundhit && !isInPit){
			if(aLayer == AnimLayer.Feichuan){
				fContactPointY =Mathf.Lerp(fContactPointY,feichuanHeight,Time.deltaTime*1);
			}else if(aLayer == AnimLayer.Dapao){
				fContactPointY =Mathf.Lerp(fContactPointY,dapaoHeight,Time.deltaTime*0.5f);
			}else if(hitInfo.distance > 40 && !bInJump && !gameDataManager.getPropState(PowerUps.Jump)){
				bJumpFlag = false;
				bExecuteLand =true;
				bFallFlag = true;
				if(aLayer.Equals(AnimLayer.Base) || aLayer.Equals(AnimLayer.Huaban) || aLayer.Equals(AnimLayer.Kart)|| aLayer.Equals(AnimLayer.Dahuangma)){
					bInJump=true;
					bInAir = true;
					fCurrentUpwardVelocity = 0;
					fCurrentHeight = tPlayer.position.y;
				}
			} else {
				fContactPointY =fContactPointY-Time.deltaTime * 90f;
				fContactPointY = Mathf.Clamp(fContactPointY,hitInfo.point.y,dapaoHeight);
			}
		}
		#endregion


		#region Calculate Vertical Translation.

		// When grounded, y is the contact height plus 0.6. In the air, y is the integrated height;
		// prop jumps and normal jumps share the same integration.
		if (!bInAir) {
			tPlayer.position = new Vector3(tPlayer.position.x, fContactPointY + 0.6f, tPlayer.position.z);
		}
		else{
				if(bDiveFlag){
					setCurrentDiveHeight();
					tPlayer.position = new Vector3(tPlayer.position.x, fCurrentHeight, tPlayer.position.z);
				}else if(bInPropJump){
					setCurrentJumpHeight();
					tPlayer.position = new Vector3(tPlayer.position.x, fCurrentHeight, tPlayer.position.z);
				}else {
					setCurrentJumpHeight();
					tPlayer.position = new Vector3(tPlayer.position.x, fCurrentHeight, tPlayer.position.z);
				}
			
		}

		#endregion Calculate Vertical Translation.

		// x and z come from the lane calculation and are applied last, independently of the
		// vertical result.
		tPlayer.position = new Vector3(Desired_Horzontal_Pos.x, tPlayer.position.y, Desired_Horzontal_Pos.z);

	}

	//Helper Functions For Main Updated Functions
	void setCurrentJumpHeight(){
			fCurrentUpwardVelocity -= (Time.fixedDeltaTime * getAccleration());
			fCurrentUpwardVelocity = Mathf.Clamp(fCurrentUpwardVelocity, -fJumpPush, fJumpPush);
			
			fCurrentHeight += ((fCurrentUpwardVelocity/1.5f) *Time.deltaTime);
			if (fCurrentHeight < fContactPointY) {
				fCurrentHeight = fContactPointY;
				
				bInAir = false;
				bInPropJump = false;
				bInJump =false;
				if (bDiveFlag)
					return;
				if(!gameDataManager.isEnergyZero())
				{
					stopJump();
					stopInAir ();
					aPlayerMecAnim.SetBool ("RunAnim", true);
				}
			}
	}

	/// <summary>
	/// Uses a much stronger gravity of 2000 per second and no 1.5 divisor: from 120, one 0.02 step
	/// gives 80. Landing turns straight into a duck and ends the dive.
	/// </summary>
	void setCurrentDiveHeight()
	{
		fCurrentUpwardVelocity -= (Time.fixedDeltaTime * 2000);
		fCurrentUpwardVelocity = Mathf.Clamp(fCurrentUpwardVelocity, -fJumpPush, fJumpPush);

		fCurrentHeight += (fCurrentUpwardVelocity * Time.fixedDeltaTime);
		if (fCurrentHeight <= fContactPointY) {
			fCurrentHeight = fContactPointY;
			
			bInAir = false;
			bInJump =false;
			bInPropJump = false;
			stopJump();
			stopInAir();
			duckPlayer();
			
			bDiveFlag = false;
		}
		
	}

	/// <summary>
	/// Casts 5 units ahead or behind in z, depending on the sign of the strafe input. It returns
	/// true when nothing on layer 9 is hit, and overwrites hitInfo.
	/// </summary>
	bool reConfirmPitFalling(Vector3 Desired_Horinzontal_Pos, float iStrafeDirection)
	{
		bool bCheck = false;
		
		if (iStrafeDirection >= 0)
			bCheck =  Physics.Linecast((Desired_Horinzontal_Pos + new Vector3(1f, 20, 5f)), (Desired_Horinzontal_Pos + new Vector3(0, -100, 5f)),out hitInfo, 512);
		else 
			bCheck = Physics.Linecast((Desired_Horinzontal_Pos + new Vector3(1f, 20, -5f)), (Desired_Horinzontal_Pos + new Vector3(0, -100, -5f)), out hitInfo, 512);
		
		if (!bCheck)
			return true;
		
		return false;
	}

	/// <summary>
	/// A start time of 0 means the death sequence has not begun. The first call disables controls
	/// and starts the stun effect and death animation. Once iDeathAnimEndTime seconds (3) have
	/// passed, each call shows the death menu and returns true. Relive resets the timer to 0.
	/// </summary>
	private bool DeathScene()
	{

		bInAir = false;
		stopDuck ();
		stopJump();
		stopInAir ();

		gameDataManager.recovySpeedInJump();
		
		if (fDeathAnimStartTime == 0)
		{
			bControlsEnabled = false ;

			gameDataManager.play_fx ("fx_xuanyun", true);
			gameDataManager.play_fx ("fx_huichen01", false);
			aPlayerMecAnim.SetBool ("DeathAnim", true);
			aPlayerMecAnim.SetBool ("RunAnim", false);

			fDeathAnimStartTime = Time.time;
		}
		else if (fDeathAnimStartTime != 0 && Time.time - fDeathAnimStartTime >= iDeathAnimEndTime)
		{
			gameDataManager.setupDeathMenu(true);
			return true;
		}
		return false;

	}

	/// <summary>
	/// In swipe mode this returns the target lane (-1, 0 or 1). In tilt mode, the editor maps the
	/// mouse's distance from screen center: on a 1920x1080 screen, the right edge gives 960 / 540 *
	/// 4.5 = 8. SetTransform truncates the result to int, so 0.9 becomes 0.
	/// </summary>
	float getLeftRightInput()
	{
		if (swipeControlsEnabled)
			return iLanePosition;
		
		float value = 0;
		float rotSign = 1;
		
		if(Screen.orientation == ScreenOrientation.Portrait){
			rotSign = 1;
		}else{
			rotSign = -1;
		}
		
		if(Application.isEditor)
			value = ((Input.mousePosition.x - Screen.width/2f) / ((Screen.height)/2f)) * 4.5f;
		else
			value = rotSign * Input.acceleration.x* 4.5f;
		
		return value;
	}

	/// <summary>
	/// Eases twice as fast on the ground as in the air. With walk speed 100 and dt 0.02, the target
	/// is 2 and the ground lerp factor is 0.04.
	/// </summary>
	void setForwardSpeed()
	{
		if (gameDataManager.isEnergyZero())
		{
			fCurrentForwardSpeed = 0;
			return;
		}
		

		if (bInAir)
		{
			fForwardAccleration = 1f;
		}
		else
		{
			fForwardAccleration = 2f;
		}
		
		fCurrentForwardSpeed = Mathf.Lerp(fCurrentForwardSpeed, (gameDataManager.fCurrentWalkSpeed) * Time.fixedDeltaTime, (Time.fixedDeltaTime * fForwardAccleration));
	}

	/// <summary>
	/// The lateral axis is the path direction rotated 90°. In swipe mode, the strafe position moves
	/// 10 * 0.02 = 0.2 per step, so one lane change takes 5 steps. It snaps to -1, 1 or 0 on
	/// arrival, and passes through 0 without stopping when crossing two lanes. Tilt mode instead
	/// lerps toward -input * 40 and clamps to ±20.
	/// </summary>
	Vector3 calculateHorizontalPosition(int iStrafeDirection)
	{
		
		Vector2 VecHorizontalPosition;
		Vector2 DirectionalNormal = rotateAlongZAxis(new Vector2(CurrentDirection.x, CurrentDirection.z), 90);
		
		DirectionalNormal.Normalize();

		
		if (swipeControlsEnabled)

		{
			if (iStrafeDirection == -1)
			{
				if (fCurrentStrafePosition > -1)
				{
					fCurrentStrafePosition -= fSpeedMultiplier * Time.fixedDeltaTime;
					if(fCurrentStrafePosition <= -1){
						fCurrentStrafePosition = -1;
						switchStrafeToSprint();
					}
				}
			}
			else if (iStrafeDirection == 1)
			{
				if (fCurrentStrafePosition < 1)
				{
					fCurrentStrafePosition += fSpeedMultiplier * Time.fixedDeltaTime;
					if(fCurrentStrafePosition >= 1)
					{
						fCurrentStrafePosition = 1;
						switchStrafeToSprint();
					}
				}
			}
			else if (iStrafeDirection == 0 && fCurrentStrafePosition != 0)
			{
				
				if (fCurrentStrafePosition < 0)
				{
					fCurrentStrafePosition += fSpeedMultiplier * Time.fixedDeltaTime;
					if(fCurrentStrafePosition >= 0)
					{
						fCurrentStrafePosition = 0;
						switchStrafeToSprint();
					}
				}
				else if (fCurrentStrafePosition > 0)
				{
					fCurrentStrafePosition -= fSpeedMultiplier * Time.fixedDeltaTime;
					if(fCurrentStrafePosition <= 0)
					{
						fCurrentStrafePosition = 0;
						switchStrafeToSprint();
					}
				}
			
			}
			
			fHorizontalDistance = -fCurrentStrafePosition * LeftRrightMove;
			fHorizontalDistance = Mathf.Clamp(fHorizontalDistance, -20, 20);
			
			VecHorizontalPosition = hCheckPointsMainCS.getCurrentMidPoint () + (DirectionalNormal * fHorizontalDistance);
			
			return new Vector3 (VecHorizontalPosition.x, tPlayerRotation.position.y, VecHorizontalPosition.y);
			
		}
		
		fHorizontalDistance = Mathf.Lerp(fHorizontalDistance, (-iStrafeDirection) * 40, 0.05f * fCurrentForwardSpeed );
		
		fHorizontalDistance = Mathf.Clamp(fHorizontalDistance, -20, 20);
		
		//Clamps the current position between -20 and 20
		VecHorizontalPosition = hCheckPointsMainCS.getCurrentMidPoint () + (DirectionalNormal * fHorizontalDistance);
		
		return new Vector3(VecHorizontalPosition.x, tPlayerRotation.position.y, VecHorizontalPosition.y);
	}

	Vector2 rotateAlongZAxis(Vector2 inputVector, float angletoRotate)
	{
		Vector2 outputVector = Vector2.zero;
		
		// Converts degrees to radians with 57.3, close to 180/π. A 90° rotation maps (x, y) to
		// about (-y, x).
		angletoRotate = angletoRotate / 57.3f;
		outputVector.x = Mathf.Cos(angletoRotate) * inputVector.x - Mathf.Sin(angletoRotate) * inputVector.y;
		outputVector.y = Mathf.Sin(angletoRotate) * inputVector.x + Mathf.Cos(angletoRotate) * inputVector.y;

		
		return outputVector;
	}

	/// <summary>
	/// Returns to the run animation only when alive and not airborne; isInAir also counts pending
	/// jumps.
	/// </summary>
	public void switchStrafeToSprint()
	{
		if (!gameDataManager.isEnergyZero() && !isInAir ()) {
			aPlayerMecAnim.SetBool ("RunAnim", true);
			bInStrafe = false;
		}
	}


	/// <summary>
	/// First replays a buffered swipe: a duck waits until the player is not ducking, and a jump
	/// waits until the player is grounded. The Slide -&gt; Run transition resets roll and shadow
	/// offset and ends the duck, unless a dive is in progress.
	/// </summary>
	void swipeControlsUpdate()
	{
			if(bDirectionQueueFlag){
				if(!bInAir && directionQueue == SwipeDirection.Jump){
					bJumpFlag = true;
					bDirectionQueueFlag=false;
				}
				if(directionQueue == SwipeDirection.Duck && !bInDuck){
					duckPlayer();
					bDirectionQueueFlag=false;
				}
			}
		if (aPlayerMecAnim.GetAnimatorTransitionInfo ((int)aLayer).nameHash == Animator.StringToHash ("Base.Slide -> Base.Run")) {
			tPlayerRotation.localEulerAngles = new Vector3(tPlayerRotation.localEulerAngles.x, tPlayerRotation.localEulerAngles.y, 0);
			tBlobShadowPlane.localPosition = new Vector3(0, tBlobShadowPlane.localPosition.y, tBlobShadowPlane.localPosition.z);
			bInDuck = false;
			if(bDiveFlag){
				return;
			}
			stopDuck ();
			aPlayerMecAnim.SetBool ("RunAnim", true);
			}
		SwipeDirection iSwipeDirection = swipeLogic.getSwipeDirection();
		// Tutorial gate: steps 1, 3, 5 and 7 accept only Left, Right, Jump and Duck in that order.
		// A match resumes time, advances Player.isNew and invokes newGuideSwipAction, which must
		// be assigned. Any other swipe or step returns, discarding input.
		if (Util.isNew) {
			if (Player.isNew == 1) {
				if (iSwipeDirection.Equals (SwipeDirection.Left)) {
					Time.timeScale = 1;
					Player.isNew++;
				} else {
					return;
				}
			}else if(Player.isNew == 3){
				if (iSwipeDirection.Equals (SwipeDirection.Right)) {
					Time.timeScale = 1;
					Player.isNew++;
				} else {
					return;
				}
			}else if(Player.isNew == 5){
				if (iSwipeDirection.Equals (SwipeDirection.Jump)) {
					Time.timeScale = 1;
					Player.isNew++;
				} else {
					return;
				}
			}else if(Player.isNew == 7){
				if (iSwipeDirection.Equals (SwipeDirection.Duck)) {
					Time.timeScale = 1;
					Player.isNew++;
					gameDataManager.powerupsCollider.SetActive(false);
				} else {
					return;
				}
			}else{
				return;
			}
				newGuideSwipAction();
		}

		// Dapao and Dayang ignore all swipes after the tutorial gate.
		if (aLayer.Equals (AnimLayer.Dapao)||aLayer.Equals (AnimLayer.Dayang)) {
			return;
		}
		if(iSwipeDirection != SwipeDirection.Null)
		{
			dataManager.Play(DataManager.SWIP_SOUND);
			bMouseReleased = false;
			if(iSwipeDirection ==  SwipeDirection.Jump && !bInAir){
				bJumpFlag = true;
			}
			if (iSwipeDirection == SwipeDirection.Right &&	swipeControlsEnabled) {
				// A blocked or edge lane keeps the lane, plays the strafe animation and shakes the
				// camera. An allowed lane records the previous lane for focuseWall.
				if(iLanePosition !=1 && iLimitlanes.Contains(iLanePosition + 1)){
				stopDuck ();
				iLastLanePosition  = iLanePosition;
                iLanePosition ++;
                strafePlayer(StrafeDirection.Strafe_Right);
				}else{

					strafePlayer(StrafeDirection.Strafe_Right);
					hCameraControllerCS.setCameraShakeImpulseValue(1);
				}
			}
				
			
			if (iSwipeDirection == SwipeDirection.Left &&
				swipeControlsEnabled) {
				if(iLanePosition != -1 && iLimitlanes.Contains(iLanePosition - 1)){
				stopDuck ();
				iLastLanePosition  = iLanePosition;
				iLanePosition --;
				strafePlayer(StrafeDirection.Strafe_Left);
				}else{

					strafePlayer(StrafeDirection.Strafe_Left);
					hCameraControllerCS.setCameraShakeImpulseValue(1);
				}
			}
				
			// A duck swipe while already ducking is buffered. A duck in the air becomes a dive,
			// except during a prop jump, where the early return also skips the mouse-release
			// check.
			if(iSwipeDirection ==  SwipeDirection.Duck && bInDuck)
			{
				bDirectionQueueFlag = true;
				directionQueue = SwipeDirection.Duck;
			}
			
		if(iSwipeDirection ==  SwipeDirection.Duck && !bInAir && !bInDuck){
				duckPlayer();
			}
			
			if (iSwipeDirection == SwipeDirection.Duck && bInAir && !bInDuck) {
				if(bInPropJump)
					return;
				bDiveFlag = true;
			}

		}
		
		if(Input.GetMouseButtonUp(0))
			bMouseReleased = true;
	}


	/// <summary>
	/// Only Base and Huaban can duck; other layers ignore the request.
	/// </summary>
	public void duckPlayer(){
		if (aLayer.Equals (AnimLayer.Base) || aLayer.Equals (AnimLayer.Huaban)) {
			bInDuck = true;
			gameDataManager.play_fx ("fx_huichen", true);
			aPlayerMecAnim.SetBool("DuckAnim", true);
		}
	}

	/// <summary>
	/// Reports false while energy is zero, regardless of the Animator flag.
	/// </summary>
	public bool isPlayingDuck(){
		
		if(gameDataManager.isEnergyZero())
			return false;
		return  aPlayerMecAnim.GetBool("DuckAnim");
	}





	/// <summary>
	/// Both branches set the requested strafe bool; Update clears it again next frame.
	/// </summary>
	void strafePlayer(StrafeDirection strafeDirection)
	{
		string animationBoolName = (strafeDirection == StrafeDirection.Strafe_Right ? "StrafeRightAnim" : "StrafeLeftAnim");
		
		if (aPlayerMecAnim.GetBool("StrafeRightAnim") == true ||
		    aPlayerMecAnim.GetBool("StrafeLeftAnim") == true )
		{
			aPlayerMecAnim.SetBool(animationBoolName, true);
			bInStrafe = true;
		}
		else{
			aPlayerMecAnim.SetBool(animationBoolName, true);
			bInStrafe = true;
		}
	}

	/// <summary>
	/// Restores all three lanes only when some were removed; a full list is left unchanged.
	/// </summary>
	public void IniLimitLanes()
	{
		
		if(iLimitlanes.Count <3){
			
			iLimitlanes.Clear();
			
			iLimitlanes.AddRange(new int[]{-1,0,1});
		}
		
	}






	/// <summary>
	/// Clears jump, prop-jump and queued-swipe state and re-enables controls. FixedUpdate finishes
	/// the revival once the Animator reaches Base.Run.
	/// </summary>
	public void Relive(){
		gameDataManager.play_fx ("fx_xuanyun", false);
		aPlayerMecAnim.SetBool ("DeathAnim", false);
		aPlayerMecAnim.SetBool ("ResurrectionAnim", true);
		isRelive = true;
		bControlsEnabled = true;

		fDeathAnimStartTime = 0;
		
		bGroundhit = false;
		bJumpFlag = false;
		bInJump = false;
		
		bInAir = false;

		bInPropJumpFlag = false;
		bInPropJump = false;
		bDirectionQueueFlag = false;
		directionQueue = SwipeDirection.Null;
	}


	void startInAir(){
		// Only layers whose enum value is 0 or less use the InAirAnim parameter.
		if ((int)aLayer > 0) {
			return;
		}
		aPlayerMecAnim.SetInteger ("InAirAnim", 1);
	}
	
	void stopInAir(){
		aPlayerMecAnim.SetInteger ("InAirAnim", 0);
	}
	
	void stopJump(){
		aPlayerMecAnim.SetInteger ("JumpAnim", 0);
	}
	
	/// <summary>
	/// 1 means a normal jump and 2 means a fall. Huaban can jump but gets no jump animation here.
	/// </summary>
	void startJump(int jump = 1){
		if(aLayer.Equals(AnimLayer.Base)||aLayer.Equals(AnimLayer.Kart)||aLayer.Equals(AnimLayer.Dahuangma))
		aPlayerMecAnim.SetInteger ("JumpAnim", jump);
	}
	
	void stopDuck(){
		gameDataManager.play_fx ("fx_huichen", false);
		bInDuck=false;
			aPlayerMecAnim.SetBool ("DuckAnim", false);
	}
	
	public void quickSlide(){
		gameDataManager.play_fx ("fx_huichen", true);
		gameDataManager.play_fx ("fx_qiliu", true);
		aPlayerMecAnim.SetBool("quickSlide",true);
	}
	
	public void stopQuickSlide(){
		gameDataManager.play_fx ("fx_huichen", false);
		// The air-streak effect lingers for one second through hideQiLiu, while the dust stops
		// immediately.
		StartCoroutine(hideQiLiu());
		aPlayerMecAnim.SetBool("quickSlide",false);
	}
	IEnumerator hideQiLiu()
	{
		yield return new WaitForSeconds (1);
		gameDataManager.play_fx ("fx_qiliu", false);
	}
	/// <summary>
	/// Each Animator layer index is matched to the enum value: the chosen layer gets weight 1 and
	/// all others 0. When the Animator is not yet fetched, weights, weapon and music are all
	/// skipped, although the setter still stores the new layer.
	/// </summary>
	void SetAnimLayerWeight(AnimLayer newV)
	{
		if (aPlayerMecAnim == null)
			return;
		var layerCount = aPlayerMecAnim.layerCount;
		for (var i = 0; i < layerCount; i++)
		{
			if (i != (int)newV)
			{
				aPlayerMecAnim.SetLayerWeight(i, 0);
			}
			else
			{
				aPlayerMecAnim.SetLayerWeight(i, 1);
			}
		}

		foreach (Transform t in weaponLists) {
						t.gameObject.SetActive (false);
				}
		if ((int)newV > 0) {
			weaponLists[(int)newV-1].gameObject.SetActive (true);
		}
		PlayMusicByEquip (newV);
		
	}

	/// <summary>
	/// Base and Dapao start no sound here.
	/// </summary>
	void PlayMusicByEquip(AnimLayer newlayer){
		if (newlayer == AnimLayer.Feichuan) {
			dataManager.Play(DataManager.DAFEICHUAN_SOUND);
		}else if(newlayer.Equals (AnimLayer.Dahuangma)){
			dataManager.Play (DataManager.DAHUANGMA_SOUND);
		}else if(newlayer.Equals (AnimLayer.Dapao)){
			
		}else if(newlayer.Equals (AnimLayer.Dayang)){
			dataManager.Play (DataManager.DAYANG_SOUND);
		}else if(newlayer.Equals (AnimLayer.Kart)){
			dataManager.Play (DataManager.KART_SOUND);
		}
	}

	/// <summary>
	/// Contact-height target for Dapao, and also the upper bound when the ground contact is clamped
	/// in SetTransform.
	/// </summary>
	float dapaoHeight = 200;

	float feichuanHeight = 100;
	public void playDapao()
	{
		aPlayerMecAnim.SetBool ("DapaoAnim", true);
		tBlobShadowPlane.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Assigning aLayer runs the full setter, resetting layer weights, weapons and music.
	/// </summary>
	public void endDapao()
	{
		aLayer = AnimLayer.Base;
		aPlayerMecAnim.SetBool ("DapaoAnim", false);
	}
	
	/// <summary>
	/// Reverting the lane makes calculateHorizontalPosition slide the player back over the
	/// following steps.
	/// </summary>
	public void focuseWall(){
		hCameraControllerCS.setCameraShakeImpulseValue(4);
		iLanePosition = iLastLanePosition;
	}

	#region Getters & Setters
	public float getCurrentForwardSpeed()
	{
		return fCurrentForwardSpeed;
	}
	public int getCurrentLane(){
		return iLanePosition;
	}
	public float getCurrentPlayerRotation()
	{
		return tCurrentAngle;
	}

	/// <summary>
	/// Counts pending requests as well, so a jump flagged this frame already reads as airborne.
	/// </summary>
	public bool isInAir()
	{
		if(bInAir || bJumpFlag || bInJump || bDiveFlag ||	bInPropJump)
			return true;
		return false;
	}

	/// <summary>
	/// The request is consumed by the next FixedUpdate, which launches with fPropJumpPush.
	/// </summary>
	public void starinPropJumpFlag(){
		bInPropJumpFlag = true;
	}

	public void setCurrentDistanceOnPath(float iValue)
	{
		fCurrentDistanceOnPath = iValue;
	}
	
	public void setPitFallLerpValue(float iValue)
	{
		fPitFallLerpValue = iValue;
	}
	
	public void setPitFallForwardSpeed(float iValue)
	{
		fPitFallForwardSpeed = iValue;
	}

	/// <summary>
	/// Once set, it stops ground-contact updates in SetTransform and the energy death check in
	/// Update.
	/// </summary>
	public void InPit()
	{
		isInPit = true;
	}

	public bool IsInPit
	{
		get{ return isInPit; }
	}

	public bool BInPropJump
	{
		get {return bInPropJump; }
	}

	public bool BControlsEnabled
	{
		get {
			return bControlsEnabled;
		}
	}
	#endregion
	
}
