// Stands in for UnityEngine.GameObject: components, activation, layer/tag, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, inScene, keep, placeholder;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            comps.Add(new Transform { go = this });
            if (inScene) Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeFlag; } }

        // active up the parent chain, in or out of the scene
        internal bool activeChain { get { return activeFlag && ((object)transform.parentT == null || transform.parentT.go.activeChain); } }

        public bool activeInHierarchy { get { return inScene && !destroyed && activeChain; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Any string is simply compared here, while Unity reports an error when asked about a tag
        /// the project does not define.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no type " + className); return null; }
            return AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (inScene && c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in comps) if (c is T && !c.destroyed) list.Add((T)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            Component c = transform.FindInChildren(typeof(T), false);
            return (T)(c == null && placeholder ? Placeholder.Blank(transform, typeof(T).Name, typeof(T), null) : c);
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            transform.Collect(list, includeInactive);
            if (list.Count == 0 && placeholder) list.Add((T)Placeholder.Blank(transform, typeof(T).Name, typeof(T), null));
            return list.ToArray();
        }

        // as the engine does, an inactive object finds nothing, not even in an active parent
        public T GetComponentInParent<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            for (Transform t = transform; t != null; t = t.parent) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return null;
        }

        // live active objects by name, or by path "a/b" (the last part's name and its parents' names)
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                while (i >= 0 && t.parent != null && t.parent.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.Send(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> list = new List<GameObject>();
            transform.Subtree(list, false);
            Engine.Send(list, methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> list = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.parent) list.Add(t.go);
            Engine.Send(list, methodName, value, options);
        }
    }
}
