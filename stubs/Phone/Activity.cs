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

        // The billing SDK's start for the game's channel: nothing here depends on it.
        public void InitSDK(string channel)
        {
        }

        // The billing SDK sets no price of its own: the game's tables decide.
        public int getPrice(int itemId)
        {
            return 0;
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
