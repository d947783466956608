/*
 * Drives a loading screen made of a progress bar fed through Schedule, a status line set by
 * SetMsg, and a tip that is refreshed every five seconds while the object is enabled.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
	public UISlider slider;
    [SerializeField]
    UILabel randomTipsLabel;

    [SerializeField]
    UILabel msgLabel;

	private float schedule;
	void OnEnable ()
	{
		// The guard stops repeated enables from stacking a second five-second timer; the first tip
		// appears immediately.
		if (!IsInvoking ("RandomTips"))
			InvokeRepeating ("RandomTips", 0, 5);
	}

	void OnDisable ()
	{
		CancelInvoke ("RandomTips");
	}

    const string DEFAUTSTR = "随时留意游戏公告，获取更多意外惊喜！";
	void RandomTips ()
	{
        string str = string.Empty;
        if(DataManager.instance) {
            str = DataManager.instance.getNotice().content;
        }
        // Falls back to the fixed tip when there is no DataManager or the notice content is empty.
        if(string.IsNullOrEmpty(str))
		    str = DEFAUTSTR;
		this.randomTipsLabel.text = str;
	}

	public float Schedule {
		get { return schedule; }
		set {
			schedule = value;
			if (slider != null)
				slider.value = schedule;
		}
	}
    public void SetMsg(string msg) {
        this.msgLabel.text = msg;
    }
}
