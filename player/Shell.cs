using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// What the engine player does here: sets the engine's folders, loads the first scene, runs frames, feeds the
    /// typed commands to the game and prints every active screen with the texts of its active labels.
    /// </summary>
    public static class Shell
    {
        /// <summary>Where each new line of the loading screen goes, which covers the others while up (the player prints it).</summary>
        public static Action<string> Loads;

        public static string Boot(string saveDir = null)
        {
            Start(saveDir);
            Settle();
            return Screens();
        }

        /// <summary>A fresh start of the player with this save folder: the first scene is loaded, no frame has run.</summary>
        public static void Start(string saveDir = null)
        {
            Engine.PersistentPath = saveDir ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
                ?? Path.Combine(Path.GetDirectoryName(Engine.AssetsPath), "player", "save");
            Directory.CreateDirectory(Engine.PersistentPath);
            Engine.Reset();
            Scenes.Register();
            if (!Engine.BusyChecks.Contains(Loading))
                Engine.BusyChecks.Add(Loading);
            Engine.LoadScene("checkversion");
        }

        /// <summary>The game is not idle while its loading screen is up: it moves the bar a step a frame.</summary>
        static bool Loading()
        {
            LoadingUI loading = UnityEngine.Object.FindObjectOfType<LoadingUI>();
            return loading != null && loading.gameObject.activeInHierarchy;
        }

        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return Screens();
            string arg = words.Length > 1 ? words[1].Trim() : null;
            try
            {
                switch (words[0])
                {
                    case "press": Press(arg); break;
                    case "click": Click(arg); break;
                    case "set": Set(arg); break;
                    case "swipe": Swipe(arg); break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                    case "pause": Engine.Pause(true); return Settle() + Reminders();
                    case "resume": Engine.Pause(false); return Settle() + Reminders();
                    case "wait":
                        Engine.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                        if (Running()) return Screens();
                        break;
                    default: return "unknown command: " + words[0];
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is NullReferenceException)
            {
                return e.Message;
            }
            return Settle();
        }

        /// <summary>Frames until the game is idle (at most 30 s), each new line of the loading screen to Loads; the screens.</summary>
        static string Settle()
        {
            HashSet<string> shown = new HashSet<string>();
            // A live run is never idle (its coroutines step each frame): there a command runs a short slice.
            for (int n = 0; n < 1500 && !Running(); n++)
            {
                bool idle = Engine.RunUntilIdle(0.02f);
                if (Loads != null && Loading())
                    foreach (string line in Screens().Split(Environment.NewLine).Where(l => l.StartsWith("[LoadingUI]") && shown.Add(l)))
                        Loads(line);
                if (idle)
                    break;
            }
            // a run that is told to go on (after the pause count-down) goes on in the next frame
            if (Application.loadedLevelName == GameController.LIGHTMAP_SCENCE && !Running())
                Engine.Step();
            if (Running())
                Engine.RunFor(0.5f);
            return Screens();
        }

        /// <summary>The reminders that the phone holds, as it would show them.</summary>
        static string Reminders()
        {
            List<AndroidNotification> held = ((com.unity3d.player.Activity)com.unity3d.player.UnityPlayer.currentActivity).Notifications;
            return Environment.NewLine + (held.Count == 0 ? "(phone) no reminders" : string.Join(Environment.NewLine,
                held.Select(n => "(phone) " + n.title + " | " + n.content + " | in " + n.seconds + " s")));
        }

        static bool Running()
        {
            return Application.loadedLevelName == GameController.LIGHTMAP_SCENCE && GameDataManager.instance != null
                && !GameDataManager.instance.isGamePaused() && !Loading();
        }

        /// <summary>
        /// Calls a public handler (no parameter, or one GameObject named by arg) on the active component of that class
        /// on a screen under UIController, as an editor-wired button does; nothing else.
        /// </summary>
        static void Press(string arg)
        {
            string[] parts = arg.Split(' ', 2);
            string[] cm = parts[0].Split('.');
            int nth = Nth(ref cm[0]);
            MonoBehaviour target = ScreenHolders().SelectMany(Under<MonoBehaviour>).Where(b => b.GetType().Name == cm[0] && b.enabled).Skip(nth).FirstOrDefault();
            if (target == null)
                throw new InvalidOperationException("no active " + cm[0] + " on a screen");
            // with each of its tappable buttons hidden or switched off (greyed), it takes no taps
            Collider[] boxes = target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(UIButton)).Select(f => (UIButton)f.GetValue(target))
                .Select(b => b != null ? b.GetComponent<Collider>() : null).Where(c => c != null).ToArray();
            if (boxes.Length > 0 && !boxes.Any(c => c.enabled && c.gameObject.activeInHierarchy))
                throw new InvalidOperationException(parts[0] + " takes no taps now");
            Type[] takes = parts.Length > 1 ? new[] { typeof(GameObject) } : Type.EmptyTypes;
            MethodInfo m = target.GetType().GetMethod(cm[1], BindingFlags.Public | BindingFlags.Instance, takes);
            if (m == null)
                throw new InvalidOperationException("no button handler " + parts[0]);
            try
            {
                m.Invoke(target, parts.Length > 1 ? new object[] { Named(parts[1], target) } : null);
            }
            catch (TargetInvocationException e)
            {
                // a handler that throws is logged and the game goes on, as the engine does for its own calls
                Engine.Exceptions.Add(e.InnerException);
            }
        }

        /// <summary>"Name#n" is the n-th (from 0) active one of that name, e.g. a row of a list.</summary>
        static int Nth(ref string name)
        {
            int hash = name.IndexOf('#');
            if (hash < 0)
                return 0;
            int n = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
            return n;
        }

        static GameObject Named(string value, Component owner)
        {
            Transform found = Under<Transform>(owner.transform).FirstOrDefault(t => t.name == value);
            return found != null ? found.gameObject : new GameObject(value);
        }

        /// <summary>Sends OnClick to the active object of that name, as a tap does.</summary>
        static void Click(string name)
        {
            int nth = Nth(ref name);
            GameObject go = Active<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(nth).FirstOrDefault();
            if (go == null)
                throw new InvalidOperationException("no active object " + name);
            // a tap reaches no object whose collider is switched off
            Collider box = go.GetComponent<Collider>();
            if (box != null && !box.enabled)
                throw new InvalidOperationException(name + " takes no taps now");
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Types into the active input field of that name, or moves the active slider of that name to a value.</summary>
        static void Set(string arg)
        {
            string[] parts = arg.Split(' ', 2);
            Transform t = Active<Transform>().FirstOrDefault(x => x.name == parts[0]);
            if (t == null)
                throw new InvalidOperationException("no active object " + parts[0]);
            string value = parts.Length > 1 ? parts[1] : "";
            if (t.GetComponent<UIInput>() != null)
                t.GetComponent<UIInput>().value = value;
            else
                t.GetComponent<UIProgressBar>().value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Swipe(string dir)
        {
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 d = dir == "left" ? new Vector2(-200, 0) : dir == "right" ? new Vector2(200, 0)
                : dir == "up" ? new Vector2(0, 200) : new Vector2(0, -200);
            Engine.Swipe(from, new Vector2(from.x + d.x, from.y + d.y));
        }

        static IEnumerable<T> Active<T>() where T : Component
        {
            return Engine.Roots.SelectMany(r => Under<T>(r.transform));
        }

        /// <summary>The components of an active object and its active children (without making placeholder blanks).</summary>
        static IEnumerable<T> Under<T>(Transform t) where T : Component
        {
            if (!t.gameObject.activeSelf)
                yield break;
            foreach (T c in t.gameObject.GetComponents<T>())
                yield return c;
            foreach (Transform child in t)
                foreach (T c in Under<T>(child))
                    yield return c;
        }

        /// <summary>Each active screen (a screen object loaded from "UI/...") with the texts of its active labels.</summary>
        public static string Screens()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Transform holder in ScreenHolders())
            {
                sb.Append('[').Append(holder.name.Replace("(Clone)", "")).Append(']');
                foreach (UILabel label in Under<UILabel>(holder))
                    if (Shown(label) && !string.IsNullOrEmpty(label.text))
                        sb.Append(" | ").Append(label.text.Replace("\n", " "));
                sb.AppendLine();
            }
            if (UIController.Instance != null && UIController.Instance.hudText != null)
                foreach (string text in UIController.Instance.hudText.texts)
                    sb.Append("(tip) ").AppendLine(text);
            Component pointed = Fingered();
            if (pointed != null && pointed.gameObject.activeInHierarchy)
            {
                int n = Active<Transform>().Where(t => t.name == pointed.name).ToList().IndexOf(pointed.transform);
                sb.Append("(finger) ").Append(pointed.name).AppendLine(n > 0 ? "#" + n : "");
            }
            if (GameUI.instance != null && GameUI.instance.newGuide.gameObject.activeInHierarchy)
                sb.Append("(arrow) ").AppendLine(Arrow(GameUI.instance.newGuide.localEulerAngles.z));
            return sb.ToString().TrimEnd();
        }

        /// <summary>The swipe the run tutorial's arrow shows, from the turn GameUI.showNewGuide gave it (90: left, -90: right, 0: up, 180: down).</summary>
        static string Arrow(float z)
        {
            switch (((int)Math.Round(z / 90f) % 4 + 4) % 4)
            {
                case 1: return "left";
                case 3: return "right";
                case 2: return "down";
                default: return "up";
            }
        }

        /// <summary>What the guide's finger points at while it is up (FingerController.ShowFinger keeps it in its step's delegate).</summary>
        static Component Fingered()
        {
            FingerController guide = FingerController.instance;
            if (guide == null || !guide.finger.activeSelf)
                return null;
            EventDelegate step = (EventDelegate)typeof(FingerController).GetField("eventDelegate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(guide);
            return step != null ? step.parameters[0].value as Component : null;
        }

        /// <summary>Not faded out, nor resting at the off-screen start of a position tween (slid out).</summary>
        static bool Shown(UILabel label)
        {
            for (Transform t = label.transform; t != null; t = t.parent)
            {
                TweenPosition slide = t.GetComponent<TweenPosition>();
                if (slide != null && t.localPosition == slide.from
                    && (Math.Abs(slide.from.x) > Screen.width / 2 || Math.Abs(slide.from.y) > Screen.height / 2))
                    return false;
            }
            return label.isVisible;
        }

        static IEnumerable<Transform> ScreenHolders()
        {
            if (UIController.Instance == null)
                yield break;
            Transform ui = UIController.Instance.transform;
            foreach (Transform t in ui)
                if (t.gameObject.activeSelf && t.GetComponent<Camera>() == null && t.GetComponent<HUDText>() == null
                    && t.GetComponent<FingerController>() == null)
                    yield return t;
        }
    }
}
