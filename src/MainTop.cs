/*
 * Top bar that shows energy, pumpkin and tomato counts and is reached globally through Instance.
 * It spaces its three counters to fill the background width whenever the background changes or the
 * bar is enabled, and UpdateData copies the counts from Player. Its add buttons open the shop on
 * the precious or props view and do nothing while the component is disabled, which LucydrawItem
 * uses during a spin. UpdateEnergy counts time down by one per call, shows it formatted, and
 * restores the plain counts once it falls below one.
 */
using UnityEngine;

public class MainTop : MonoBehaviour
{
    public UILabel EnergyLabel;
    public UILabel PumpkinLabel;
    public UILabel TomatoLabel;

    public UIButton AddPumpkinBtn;
    public UIButton AddTomatoBtn;
    public UISprite bgSprite;
    public UITable itemsTable;

    public static MainTop Instance;
    /// <summary>
    /// Instance is set when the component object is constructed, so each new MainTop replaces the
    /// previous reference.
    /// </summary>
    public MainTop() {
        Instance = this;
    }

    void Awake () {
        bgSprite.onChange = ReMenuPositon;
    }

    void OnEnable() {
        ReMenuPositon();
        this.UpdateData();
    }

    void ReMenuPositon() {
        int apartWidth = 0;
        float paddingX = 0f;
        apartWidth += EnergyLabel.GetComponentInParent<UISprite>().width;
        apartWidth += PumpkinLabel.GetComponentInParent<UISprite>().width;
        apartWidth += TomatoLabel.GetComponentInParent<UISprite>().width;

        int totalWidth = bgSprite.width;
        // Spare width is divided by ten: a 600-wide background with 300 of counters gives a
        // padding of 30, while counters as wide as the background or wider leave the padding at 0.
        if( totalWidth > apartWidth ) {
            apartWidth = totalWidth - apartWidth;
            paddingX = (float)apartWidth / 10;
        }
        this.itemsTable.padding = new Vector2(paddingX, 0);
        this.itemsTable.transform.localPosition = Vector3.left *  paddingX; ;
        this.itemsTable.Reposition();
    }

    public void OnAddBtnClick() {
        if (!this.enabled)
            return;
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        // Both add buttons open the same shop for the player's own account, with FriendId -1, and
        // differ only in the view they show.
        var obj = UIController.Instance.ShowSecendUI("UI/ShopUI", true);
        var winui = obj.GetComponent<ShopUI>();
        if (winui != null) {
            winui.FriendId = -1;
            winui.Operate = PropOperate.up;
            winui.ShowPrecious();
        }
    }
    public void OnEnAddBtnClick() {
        if (!this.enabled)
            return;
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        var obj = UIController.Instance.ShowSecendUI("UI/ShopUI", true);
        var winui = obj.GetComponent<ShopUI>();
        if (winui != null) {
            winui.FriendId = -1;
            winui.Operate = PropOperate.up;
            winui.ShowProps();
        }
    }

    public void UpdateData() {
        // Stops any running energy countdown so the label goes back to the plain energy value.
        if( IsInvoking("UpdateEnergy") )
            this.CancelInvoke("UpdateEnergy");

        this.PumpkinLabel.text = "" + Player.pumpkin;
        this.TomatoLabel.text = "" + Player.tomato;

        this.EnergyLabel.text = "" + Player.energy;
    }
    float time;
    void UpdateEnergy() {
        time--;
        EnergyLabel.text =toStringTime( time );
        if( time < 1 ) {
            CancelInvoke("UpdateEnergy");
            this.UpdateData();
        }
    }

    /// <summary>
    /// Formats seconds as [hh:]mm:ss: 3725 gives "01:02:05" and 125 gives "02:05", and the hours
    /// part appears only when there is at least one hour.
    /// </summary>
    string toStringTime(float t) {
        int h = (int)(t / 3600);
        string str = string.Empty;
        if (h > 0) {
            if (h < 10)
                str = "0" + h;
            else
                str = h + "";
            t -= h* 3600;
            str += ":";
        }

        // Minutes and seconds are always shown, so 3600 gives "01:00:00".
        if (t >= 0) {
            int m = (int)(t / 60);
            if (m < 10) {
                str += "0" + m;
            } else {
                str += m + "";

            }
            str += ":";
            t -= m * 60;
            if (t >= 0) {
                if (t < 10) {
                    str += "0" + t;
                } else {
                    str += t + "";
                }
            }
        }
        return str;
    }
}
