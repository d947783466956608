// Stands in for the Unity player loop: the object registry, frames on a game clock, script messages, coroutines,
// invokes, Destroy/Instantiate, scenes and the input feed. Driven by the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string name; public double due; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<WWW> downloads = new List<WWW>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Tuple<Type, string, Type>, MethodInfo> methods = new Dictionary<Tuple<Type, string, Type>, MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static double clock, realClock;
        /// <summary>
        /// Every frame moves the clocks by exactly 0.02 s (times timeScale for the game clock),
        /// where Unity's frame length follows the real frame rate; so RunFor(1) is round(1 / 0.02)
        /// = 50 frames, and at timeScale 1 FixedUpdate runs once a frame.
        /// </summary>
        const float Frame = 0.02f;
        static string assetsPath, persistentPath;

        // Folder of the game's Assets; by default the nearest Assets/ up from the current dir.
        public static string AssetsPath
        {
            get
            {
                if (assetsPath != null) return assetsPath;
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
            set { assetsPath = value; }
        }

        // Application.persistentDataPath (PlayerPrefs live there); by default a folder in the system temp dir.
        public static string PersistentPath
        {
            get { return persistentPath ?? Path.Combine(Path.GetTempPath(), "unity-persistent"); }
            set { persistentPath = value; PlayerPrefs.Load(); }
        }

        // SystemInfo.deviceUniqueIdentifier when set (two devices in one test); else derived from the machine and save folder
        public static string DeviceId { get; set; }

        public static bool QuitRequested { get; set; }

        // extra "still busy" checks for RunUntilIdle (the UI toolkit adds one for running tweens)
        public static readonly List<Func<bool>> BusyChecks = new List<Func<bool>>();

        // exceptions thrown by scripts (logged and swallowed, as the player does); cleared by Reset
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(g => !g.destroyed && g.transform.parentT == null).ToArray(); }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); downloads.Clear(); loads.Clear();
            doomed.Clear(); Exceptions.Clear();
            clock = realClock = fixedDue = 0;
            Time.Set(0, 0);
            Time.timeScale = 1;
            Input.Clear();
            Resources.Clear();
            QuitRequested = false;
            Application.loadedLevelName = "";
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Unity's level load: every root not kept by DontDestroyOnLoad goes, then the scene's builder runs
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject g in Roots) if (!g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            build();
        }

        static double fixedDue;

        public static void Step()
        {
            realClock += 0.02;
            clock += 0.02 * Time.timeScale;
            Time.Set(Time.frameCount + 1, Frame * Time.timeScale);
            Input.NextFrame();
            // the disk reads one local file or bundle a frame; requests to the server all answer
            bool read = false;
            foreach (WWW w in downloads.ToArray())
            {
                bool local = w.url.StartsWith("file://");
                if (local && read) continue;
                read |= local;
                w.Finish();
                downloads.Remove(w);
            }
            if (loads.Count > 0)
            {
                AsyncOperation op = loads[0];
                // Only the first queued load advances: its progress goes 0, 0.45, 0.9 one frame at
                // a time, and the level swaps on the next frame that finds activation allowed, so
                // at the earliest on the third Step; Unity's progress follows the actual loading.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.45f);
                else if (op.allowSceneActivation)
                {
                    loads.RemoveAt(0);
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Phase(null);
            // FixedUpdate steps of 0.02 s of scaled time: one a frame at timeScale 1, fewer when slowed, none at 0
            for (fixedDue += Frame * Time.timeScale; fixedDue > 0.02 - 1e-6; fixedDue -= 0.02)
            {
                Phase("FixedUpdate");
                Physics.Simulate();
            }
            Phase("Update");
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToArray())
            {
                if (i.due > clock + 1e-6 || !invokes.Contains(i)) continue;
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                MethodInfo m = Method(i.owner.GetType(), i.name, null);
                if (m == null) { invokes.Remove(i); Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called."); }
                else Run(i.owner, m, null);
            }
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Ready(co)) Advance(co);
            Phase("LateUpdate");
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void RunFor(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Frame); n > 0; n--) Step();
        }

        // frames until nothing is in flight (at least one): no download, level load, unstarted script, coroutine
        // waiting a frame or due within 1 s, one-shot Invoke due within 1 s, busy check; false if maxSeconds ran out
        public static bool RunUntilIdle(float maxSeconds = 30)
        {
            double end = realClock + maxSeconds;
            do Step(); while (Busy() && realClock < end - 1e-6);
            return !Busy();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.go.activeInHierarchy) continue;
                MethodInfo m = Method(b.GetType(), "OnApplicationPause", typeof(bool));
                if (m != null) Run(b, m, paused);
            }
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Swipe(Vector2 from, Vector2 to) { Input.Swipe(from, to); }

        static bool Soon(double due) { return Time.timeScale > 0 && (due - clock) / Time.timeScale <= 1; }

        static bool Busy()
        {
            return loads.Count > 0 || downloads.Count > 0 || doomed.Count > 0 || Input.Pending
                || behaviours.Exists(b => b.live && !b.started)
                || coroutines.Exists(c => !c.done && (c.wait is WaitForSeconds ? Soon(c.until) : !(c.wait is Coroutine)))
                || invokes.Exists(i => i.rate < 0 && Soon(i.due))
                || BusyChecks.Exists(f => f());
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.live) continue;
                if (!b.started) { b.started = true; Message(b, "Start"); }
                if (message != null && b.live) Message(b, message);
            }
        }

        // ---- script messages ----

        // the method a message reaches: with a value, a one-parameter method that takes it, else a parameterless one
        internal static MethodInfo Method(Type type, string name, Type arg)
        {
            Tuple<Type, string, Type> key = Tuple.Create(type, name, arg);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    // A null value only finds a parameterless method, so a method that needs one
                    // argument counts as no receiver here; Unity instead logs that the function
                    // requires a parameter.
                    if (ps.Length == 1 && arg != null && one == null && ps[0].ParameterType.IsAssignableFrom(arg)) one = m;
                }
            return methods[key] = one ?? none;
        }

        static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name, null);
            if (m != null) Run(b, m, null);
        }

        // a script method; a returned IEnumerator runs as a coroutine unless asked for; exceptions are logged
        static object Run(MonoBehaviour b, MethodInfo m, object arg, bool start = true)
        {
            try
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (start && r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
                return r;
            }
            catch (Exception e) { Report(e); return null; }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e);
        }

        // calls a method by name (StartCoroutine(string)) without starting what it returns
        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name, arg == null ? null : arg.GetType());
            return m == null ? null : Run(b, m, arg, false);
        }

        // SendMessage family: every script on the listed active objects that has the method
        internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.comps.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed) continue;
                    MethodInfo m = Method(b.GetType(), name, arg == null ? null : arg.GetType());
                    if (m == null) continue;
                    received = true;
                    Run(b, m, arg);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- activation ----

        internal static void Refresh(GameObject g)
        {
            List<GameObject> all = new List<GameObject>();
            g.transform.Subtree(all, true);
            foreach (GameObject o in all) foreach (Component c in o.comps.ToArray()) Refresh(c);
        }

        // Awake on first activation, OnEnable/OnDisable when "active and enabled" changes; deactivation stops coroutines
        internal static void Refresh(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed || !b.go.inScene) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Message(b, "Awake"); }
            bool live = b.go.activeInHierarchy && b.enabled && !b.destroyed;
            if (live != b.live) { b.live = live; Message(b, live ? "OnEnable" : "OnDisable"); }
            if (!b.go.activeInHierarchy) StopCoroutines(b, co => true);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine w in coroutines.ToArray()) if (w.wait == co && !w.done) Advance(w);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            WaitForSeconds s = co.wait as WaitForSeconds;
            if (s != null) co.until = clock + s.seconds;
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            // Any other yielded value resumes in the coroutine pass after Update of a later frame,
            // whereas Unity resumes WaitForEndOfFrame at the end of the same frame and
            // WaitForFixedUpdate after a fixed step.
            return Time.frameCount > co.frame && (!(w is WaitForSeconds) || clock >= co.until - 1e-6);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if ((object)co.owner == owner && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, name = name, due = clock + time, rate = rate });
        }

        // ---- destroy and instantiate ----

        internal static void Destroy(Object o)
        {
            if ((object)o != null && !o.destroyed && !doomed.Contains(o)) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            // A Transform is ignored here without a message; Unity also refuses to destroy a
            // Transform but logs an error.
            if ((object)o == null || o.destroyed || o is Transform) return;
            GameObject g = o as GameObject;
            List<Component> comps = new List<Component>();
            List<GameObject> all = new List<GameObject>();
            if ((object)g != null) { g.transform.Subtree(all, true); foreach (GameObject x in all) comps.AddRange(x.comps); }
            else if (o is Component) comps.Add((Component)o);
            else { o.destroyed = true; return; }
            foreach (Component c in comps)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && b.live) { b.live = false; Message(b, "OnDisable"); }
            }
            foreach (Component c in comps)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && b.awoken && !b.destroyed) Message(b, "OnDestroy");
            }
            foreach (Component c in comps)
            {
                c.destroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null) { StopCoroutines(b, co => true); invokes.RemoveAll(i => (object)i.owner == b); }
            }
            foreach (GameObject x in all) x.destroyed = true;
            if ((object)g == null) ((Component)o).go.comps.Remove((Component)o);
            else if (g.transform.parentT != null) { g.transform.parentT.children.Remove(g.transform); g.transform.parentT = null; }
        }

        // Instantiate: a deep copy of the object's tree; references inside the copy point at the copies
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
            if ((object)src == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            foreach (KeyValuePair<object, object> p in map.ToArray())
                if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, true) { activeFlag = src.activeFlag, layer = src.layer, tag = src.tag, placeholder = src.placeholder };
            Transform t = g.transform, st = src.transform;
            map[src] = g;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(d);
                map[c] = d;
            }
            foreach (Transform child in st.children) CopyTree(child.go, t, map);
            return g;
        }

        // every field below the engine's bases; delegates are not copied, lists and arrays are new ones
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
            // Every instance field is copied, private and unserialized ones included, whereas
            // Unity's Instantiate copies only serialized fields; a copied script here keeps
            // runtime state the original had built up.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            object r;
            if (v is Object) return map.TryGetValue(v, out r) ? r : v;
            Array a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            // Dictionaries, sets and plain class instances come back as the same reference, so
            // original and copy share them; Unity deep-copies serializable class fields and leaves
            // unserialized ones at the copy's own initial value.
            return v;
        }

        // a component type by name: the game's global namespace first, then UnityEngine
        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            Assembly own = typeof(Engine).Assembly;
            t = own.GetType(name) ?? own.GetType("UnityEngine." + name);
            if (t == null)
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    if ((t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name)) != null) break;
            return types[name] = t;
        }
    }
}
