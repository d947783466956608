// Stands in for the phone's game activity (Java side of AndroidNativeClass): social app check, login and share, local notifications, billing, more games.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.unity3d.player
{
    public class Activity
    {
        // The object the game names "AndriodClass" (GameController) holds AndroidNativeClass and PayHelper.
        const string RECEIVER = "AndriodClass";

        public bool WXInstalled = true;
        // The social app's user: Login answers with this as the code.
        public string WXUser = "wx_user";
        // Billing answers unpaid unless a test sets this; each bill asked for is kept.
        public bool Paid;
        public List<AndroidPayReceipt> Bills = new List<AndroidPayReceipt>();
        // Prices the billing SDK sets per item id (none: the game's tables decide).
        public Dictionary<int, int> Prices = new Dictionary<int, int>();
        public string BillingChannel;
        public List<AndroidNotification> Notifications = new List<AndroidNotification>();
        public int MoreGameCalls;

        public bool IsInstallWX()
        {
            return WXInstalled;
        }

        public void Login()
        {
            Answer("Weixincallback_LoginSuccess", WXUser);
        }

        public void Share(string title, string desc, string url)
        {
            Answer("Weixincallback_shareSuccess", url);
        }

        public void showNatotion(string json)
        {
            AndroidNotification n = Parse(json);
            if (n == null)
                return;
            Notifications.RemoveAll(a => a.id == n.id);
            Notifications.Add(n);
        }

        public void ClearNatotion(string json)
        {
            AndroidNotification n = Parse(json);
            if (n != null)
                Notifications.RemoveAll(a => a.id == n.id);
        }

        public void InitSDK(string channel)
        {
            BillingChannel = channel;
        }

        public int getPrice(int itemId)
        {
            int price;
            return Prices.TryGetValue(itemId, out price) ? price : 0;
        }

        public bool Pay(string receipt)
        {
            Bills.Add(JsonMapper.ToObject<AndroidPayReceipt>(receipt));
            return Paid;
        }

        public void moreGame()
        {
            MoreGameCalls++;
        }

        static AndroidNotification Parse(string json)
        {
            return string.IsNullOrEmpty(json) || !json.TrimStart().StartsWith("{") ? null : JsonMapper.ToObject<AndroidNotification>(json);
        }

        static void Answer(string method, string arg)
        {
            GameObject receiver = GameObject.Find(RECEIVER);
            if (receiver != null)
                receiver.SendMessage(method, arg);
        }
    }
}
