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
            Engine.Reset();
            Engine.PersistentPath = saveDir ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
                ?? Path.Combine(Path.GetDirectoryName(Engine.AssetsPath), "player", "save");
            Directory.CreateDirectory(Engine.PersistentPath);
            Engine.Reset();
            Scenes.Register();
            if (Engine.BusyChecks.Count == 0 || !Engine.BusyChecks.Contains(Loading))
                Engine.BusyChecks.Add(Loading);
            Engine.LoadScene("checkversion");
            Engine.RunUntilIdle();
            return Screens();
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
                    case "type": Type(arg); break;
                    case "swipe": Swipe(arg); break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    case "wait": Engine.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                    default: return "unknown command: " + words[0];
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is NullReferenceException)
            {
                return e.Message;
            }
            Engine.RunUntilIdle();
            return Screens();
        }

        /// <summary>Calls a public handler on the active component of that class, as an editor-wired button does.</summary>
        static void Press(string arg)
        {
            string[] parts = arg.Split(' ', 2);
            string[] cm = parts[0].Split('.');
            int n = Nth(ref cm[0]);
            MonoBehaviour target = Active<MonoBehaviour>().Where(b => b.GetType().Name == cm[0] && b.enabled).ElementAtOrDefault(n);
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
            m.Invoke(target, values);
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

        /// <summary>"Name#N" names the N-th (from 1) active match, as a tap on the N-th row of a list; index from 0.</summary>
        static int Nth(ref string name)
        {
            int at = name.LastIndexOf('#');
            if (at < 0)
                return 0;
            int n = int.Parse(name.Substring(at + 1)) - 1;
            name = name.Substring(0, at);
            return n;
        }

        /// <summary>Sends OnClick to the active object of that name, as a tap does.</summary>
        static void Click(string name)
        {
            int n = Nth(ref name);
            GameObject go = Active<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ElementAtOrDefault(n);
            if (go == null)
                throw new InvalidOperationException("no active object " + name);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Types the text into the active input field of that name: `type Name text`.</summary>
        static void Type(string arg)
        {
            string[] parts = arg.Split(' ', 2);
            UIInput input = Active<UIInput>().FirstOrDefault(i => i.name == parts[0]);
            if (input == null)
                throw new InvalidOperationException("no active input " + parts[0]);
            input.value = parts.Length > 1 ? parts[1] : "";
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
                    if (label.enabled && !string.IsNullOrEmpty(label.text))
                        sb.Append(" | ").Append(label.text.Replace("\n", " "));
                sb.AppendLine();
            }
            if (UIController.Instance != null && UIController.Instance.hudText != null)
                foreach (string text in UIController.Instance.hudText.texts)
                    sb.Append("(tip) ").AppendLine(text);
            return sb.ToString().TrimEnd();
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
