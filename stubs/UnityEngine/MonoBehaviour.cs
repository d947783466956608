// Stands in for UnityEngine.MonoBehaviour: script lifecycle state, coroutines and invokes by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return new Coroutine(); }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        // Unity stops only what was started by that name
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.name == methodName); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => (object)i.owner == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => (object)i.owner == this && i.name == methodName); }

        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => (object)i.owner == this && i.name == methodName); }
    }
}
