/*
 * Offers one prop for purchase on the revive screen. Each time the screen is enabled, a random
 * prop is drawn from DataManager and shown with its name, icon and price, and the buy button is
 * rebound to that prop. A successful payment grants one of the prop and shows an alert; dismissing
 * the alert draws and shows a new random prop.
 */
using UnityEngine;
using Altelix.Debuger;
using Holoville.HOTween;

/// <summary>
/// 复活界面
/// </summary>
public class ReliveUI : MonoBehaviour
{
    public UILabel propName;
    public UISprite propSprite;

    public UIButton relive;
    public UIEventTrigger quit;

    public UIButton Lv;

    public UIButton buyProp;

    public UILabel price;
    public UISprite prictType;

    private DataManager dataManager;

    void OnEnable()
    {
        Prop p = DataManager.instance.getPropRandom();
        SetData(p);
    }

    public void SetData(Prop p)
    {
        int pumpkin, tomato, rmb;
        DataManager.instance.getPropPrice(p, out pumpkin, out tomato, out rmb);

        // Cleared first so the button holds only the delegate for the prop now shown; otherwise
        // every earlier delegate would fire as well.
        buyProp.onClick.Clear();

        prictType.enabled = true;
        propName.text = p.name;
        propSprite.spriteName = p.item_icon;
        // The first nonzero price wins, in the order pumpkin, tomato, RMB. RMB hides the currency
        // icon and shows text such as "RMB:6". If all three are zero, the label keeps its previous
        // text.
        if (pumpkin > 0)
        {
            prictType.spriteName = "icon_pumpkin";
            price.text = pumpkin.ToString();
        }
        else if (tomato > 0)
        {
            prictType.spriteName = "icon_tomato";
            price.text = tomato.ToString();
        }
        else if (rmb > 0)
        {
            prictType.enabled = false;
            price.text = string.Format("RMB:{0}", rmb);
        }

        // Bound by method name with its first parameter set to the prop, so a click calls
        // buy_click(p).
        EventDelegate e = new EventDelegate(this, "buy_click");
        e.parameters[0].value = p;
        buyProp.onClick.Add(e);
    }
    void buy_click(Prop p)
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);

        GameController.Instance.PayProp(p, delegate()
        {
            GameController.Instance.OnGetProp(p.item_id, 1);
            UIController.Instance.ShowAlertUI("UI/Alert_yesUI", "提示", "购买成功", delegate(bool suc)
            {
                OnEnable();
            });
        }, 1);
    }
}
