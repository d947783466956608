using LitJson;
using UnityEngine;

/// <summary>
/// 计费SDK: the phone's billing is reached through AndroidNativeClass.
/// </summary>
public static class SDKHandler
{
    public static void Init()
    {
        AndroidNativeClass.CallAndroidMethod("InitSDK", new object[] { Channel.CurIAPChannel });
    }

    /// <summary>
    /// 计费点价格; 0 when the SDK sets none and the tables decide.
    /// </summary>
    public static int getPrice(int itemId)
    {
        return AndroidNativeClass.CallAndroidMethod<int>("getPrice", new object[] { itemId });
    }

    /// <summary>
    /// 人民币购买: onSuccess runs only when the phone's billing answers paid.
    /// </summary>
    public static void purchaseproducts(Prop p, Callback onSuccess)
    {
        int pumpkin, tomato, rmb;
        DataManager.instance.getPropPrice(p, out pumpkin, out tomato, out rmb);
        StoreProp store = DataManager.instance.getStoreProp(p.item_id);
        AndroidPayReceipt receipt = new AndroidPayReceipt();
        receipt.propid = p.item_id;
        receipt.pcode = store != null ? store.channel_id : string.Empty;
        receipt.price = rmb;
        receipt.channel = Channel.CurIAPChannel;
        if (!AndroidNativeClass.CallAndroidMethod<bool>("Pay", new object[] { JsonMapper.ToJson(receipt) }))
        {
            return;
        }
        // the first purchase unlocks the first-purchase gift (FIRST_CHARGE_STATE 1, see MainUI)
        if (PlayerPrefs.GetInt("FIRST_CHARGE_STATE", 0) == 0)
        {
            PlayerPrefs.SetInt("FIRST_CHARGE_STATE", 1);
        }
        if (onSuccess != null)
        {
            onSuccess();
        }
    }
}
