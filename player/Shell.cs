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
        public static string Boot(string saveDir = null)
        {
            Start(saveDir);
            Engine.RunUntilIdle();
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
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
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
            // A live run is never idle (its coroutines step each frame): there a command runs a short slice.
            for (int n = 0; n < 1500 && !Running(); n++)
                if (Engine.RunUntilIdle(0.02f))
                    break;
            // a run that is told to go on (after the pause count-down) goes on in the next frame
            if (Application.loadedLevelName == GameController.LIGHTMAP_SCENCE && !Running())
                Engine.Step();
            if (Running())
                Engine.RunFor(0.5f);
            return Screens();
        }

        static bool Running()
        {
            return Application.loadedLevelName == GameController.LIGHTMAP_SCENCE && GameDataManager.instance != null
                && !GameDataManager.instance.isGamePaused() && !Loading();
        }

        /// <summary>Calls a public handler on the active component of that class, as an editor-wired button does.</summary>
        static void Press(string arg)
        {
            string[] parts = arg.Split(' ', 2);
            string[] cm = parts[0].Split('.');
            int nth = Nth(ref cm[0]);
            MonoBehaviour target = Active<MonoBehaviour>().Where(b => b.GetType().Name == cm[0] && b.enabled).Skip(nth).FirstOrDefault();
            if (target == null)
                throw new InvalidOperationException("no active " + cm[0]);
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(x => x.Name == cm[1] && x.GetParameters().Length <= (parts.Length > 1 ? 1 : 0) + x.GetParameters().Count(p => p.IsOptional));
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (i == 0 && parts.Length > 1)
                    values[i] = Convert(parts[1], ps[i].ParameterType, target);
                else
                    values[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
            }
            try
            {
                m.Invoke(target, values);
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

        static object Convert(string value, Type type, Component owner)
        {
            if (type == typeof(GameObject))
            {
                Transform found = Under<Transform>(owner.transform).FirstOrDefault(t => t.name == value);
                return found != null ? found.gameObject : new GameObject(value);
            }
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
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
            return sb.ToString().TrimEnd();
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
