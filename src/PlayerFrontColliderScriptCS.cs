/*
 * Handles trigger hits on the player's front collider and routes each one by layer or tag. Water
 * starts a pit fall, and power-ups are handed to GameDataManager. Obstacles are either smashed or
 * deal damage, while walls are passed to the controller. Every scene lookup happens once in Start,
 * so the named scene objects must exist before then.
 */
using UnityEngine;

public class PlayerFrontColliderScriptCS : MonoBehaviour {

	private GameDataManager gameDataManager;
	private ControllerScriptCS controllerScriptCS;

	// effect
	private GameObject Magnetism;
	private Magnetism MagnetismScript;
	private TweenPosition Magnetism_tweenPosition;

	private gameGeneral gamegeneral;
	private Pool pool;
	private DataManager dataManager;
	private SenceDataManager senceDataManager;
	private SkinnedMeshRenderer playerRenderer;
	private Obstruction obstruction;
	private int everyCoinScore=1;

	void Start () {
		gameDataManager = transform.root.GetComponent<GameDataManager>();
		controllerScriptCS = transform.root.GetComponent<ControllerScriptCS>();
		senceDataManager=GameObject.Find("_senceData").GetComponent<SenceDataManager>();

		gamegeneral=GameObject.Find("gameGeneral").GetComponent<gameGeneral>();
		pool=GameObject.Find("_pool").GetComponent<Pool>();
		dataManager=GameObject.Find("_data").GetComponent<DataManager>();
	}

	void OnTriggerEnter(Collider collider) {

		// While paused, every trigger is ignored, so an entry that happens during the pause is
		// never handled.
		if(gameDataManager.isGamePaused()){
			return;
		}
			
		if (collider.gameObject.layer.Equals(LayerMask.NameToLayer("Water"))) {
			gameDataManager.FallinPit();
		}else if (collider.gameObject.CompareTag("PowerUps_tag")) {
			PowerUps puK = collider.transform.GetComponent<PowerupScriptCS>().powerupType;
			gameDataManager.TriggerPowerups(puK,collider.gameObject);
		}else if(collider.transform.root.gameObject.CompareTag("Obstacles_tag")){
			// Obstacle data is looked up by the root object's name, which Pool keeps as the prefab
			// name.
			obstruction=senceDataManager.getObsElement(collider.transform.root.name);	

			// In any of these three animation layers, or while protected, the player smashes the
			// obstacle without damage: it goes back to the pool with the smoke effect and the hit
			// sound.
			if(controllerScriptCS.aLayer.Equals(AnimLayer.Kart)
				||controllerScriptCS.aLayer.Equals(AnimLayer.Dahuangma)
				||controllerScriptCS.aLayer.Equals(AnimLayer.Feichuan)
				||gameDataManager.getProtectState)
			{
				pool.CollectItem(collider.transform.root.gameObject);
				gameDataManager.play_fx("fx_yanwu",false);
				gameDataManager.play_fx("fx_yanwu",true);
				dataManager.Play(DataManager.OBSHIT_SOUND);
			}else{	
				// A wall-layer collider inside an obstacle is not removed; the controller handles
				// it instead.
				if(collider.gameObject.layer==LayerMask.NameToLayer("Walls_lyr")){
					controllerScriptCS.focuseWall();
				}else{
					// Positive hurt damages the player and shows its number, while zero or
					// negative hurt is passed to addScore instead.
					if(obstruction.hurt>0){
						gamegeneral.addHurtText(obstruction.hurt);
						gameDataManager.collidedWithObstacle(obstruction.hurt);
					}else{						
						gameDataManager.addScore(obstruction.hurt);
					}
					pool.CollectItem(collider.transform.root.gameObject);

					gameDataManager.play_fx("fx_yanwu",false);
					gameDataManager.play_fx("fx_yanwu",true);
					dataManager.Play(DataManager.OBSHIT_SOUND);
				}
			}
		}else if(collider.gameObject.layer==LayerMask.NameToLayer("Walls_lyr")){
			controllerScriptCS.focuseWall();
		}
	}
}
