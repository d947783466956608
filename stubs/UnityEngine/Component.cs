// Stands in for UnityEngine.Component: the shortcuts of a component to its GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        /// <summary>
        /// The object is still returned after the component is destroyed, since nothing here checks
        /// that; Unity throws MissingReferenceException instead.
        /// </summary>
        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        /// <summary>
        /// An undefined tag just compares unequal here, whereas Unity reports an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return go.tag == tag; }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }

        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }

        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }

        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
    }
}
