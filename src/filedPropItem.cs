using UnityEngine;

/// <summary>
/// 战斗道具格: one owned fight prop in the run's prop table; a tap uses one.
/// </summary>
public class filedPropItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel num;

	private Prop prop;
	private Callback onChanged;

	public void SetData(Prop p, Callback onChanged)
	{
		this.prop = p;
		this.onChanged = onChanged;
		icon.spriteName = p.item_icon;
		num.text = "X" + Player.getPropNumFromID(p.item_id);
	}

	void OnClick()
	{
		GameDataManager gameDataManager = GameDataManager.instance;
		if(prop == null || gameDataManager == null || gameDataManager.isGamePaused() || gameDataManager.isEnergyZero())
			return;
		if(Player.getPropNumFromID(prop.item_id) <= 0)
			return;
		// The pick-up prefab named as the prop tells which power-up it is.
		GameObject powerup = SenceDataManager.instance.getPowerupsbyKey(prop.objname) as GameObject;
		if(powerup == null)
			return;
		PowerUps type = powerup.GetComponent<PowerupScriptCS>().powerupType;
		// Jump reads its spring animation from a collided pick-up, so it is not used from here.
		if(type == PowerUps.Jump)
			return;
		DataManager.instance.Play(DataManager.BUTTON_SOUND);
		gameDataManager.TriggerPowerups(type, null, prop);
		onChanged();
	}
}
