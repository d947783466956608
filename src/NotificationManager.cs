/*
 * Sends Android local notifications by turning AndroidNotification objects into JSON with LitJson
 * and passing them to the activity's showNatotion method. When the app pauses, it sends the quit
 * notification and, if energy is below 25, an energy notification. On Awake and on resume, it
 * clears both.
 */
using UnityEngine;
using LitJson;

public class AndroidNotification
{
	public string title;
	public string content;
	public int seconds;
	public int id;
}

public class NotificationManager : MonoBehaviour
{
	public static void NotificationMessage(AndroidNotification n)
	{
		string anStr=JsonMapper.ToJson(n);
		AndroidNativeClass.CallAndroidMethod ("showNatotion", new object[]{anStr});
	}

	void Awake()
	{
		CleanNotification ();
	}
	
	void OnApplicationPause(bool paused)
	{
		//app stoped 
		if(paused)
		{
			NotificationMessage(DataManager.quitNotification);
			if(Player.energy<25)
			{
				// The delay is one minute per missing point up to 25, so energy 20 gives
				// (25-20)*60 = 300 seconds.
				int seconds=(25-Player.energy)*60;
				DataManager.energyNotification.seconds=seconds;
				NotificationMessage(DataManager.energyNotification);
			}
		}
		//	app start
		else
		{
			CleanNotification();
		}
	}
	
	private void CleanNotification()
	{
		AndroidNativeClass.CallAndroidMethod("ClearNatotion",new object[]{JsonMapper.ToJson(DataManager.quitNotification)});
		AndroidNativeClass.CallAndroidMethod("ClearNatotion",new object[]{JsonMapper.ToJson(DataManager.energyNotification)});
	}

}
