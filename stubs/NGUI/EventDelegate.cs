// Stands in for NGUI's EventDelegate: a callback or a (target, method name) pair with bound parameters.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs either a stored callback or a named method looked up on a MonoBehaviour, filling each
/// argument from its bound parameter or the method's default; two delegates are equal when target
/// and method match.
/// </summary>
public class EventDelegate {
	public delegate void Callback();

	public class Parameter {
		public Object obj;
		object mValue;
		public Parameter() { }
		public Parameter(object val) { mValue = val; }
		public object value { get { return mValue ?? obj; } set { mValue = value; } }
	}

	public Parameter[] parameters = new Parameter[0];
	Callback mCallback;
	object mTarget;
	MethodInfo mMethod;

	public EventDelegate(Callback call) {
		mCallback = call;
		mTarget = call.Target;
		mMethod = call.Method;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		mTarget = target;
		mMethod = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		ParameterInfo[] infos = mMethod.GetParameters();
		parameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; ++i) parameters[i] = new Parameter();
	}

	public void Execute() {
		if (mCallback != null) { mCallback(); return; }
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; ++i) {
			args[i] = parameters[i] == null ? null : parameters[i].value;
			if (args[i] == null && infos[i].HasDefaultValue) args[i] = infos[i].DefaultValue;
		}
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public override bool Equals(object obj) {
		EventDelegate other = obj as EventDelegate;
		return other != null && ReferenceEquals(other.mTarget, mTarget) && other.mMethod == mMethod;
	}

	public override int GetHashCode() {
		return (mTarget == null ? 0 : mTarget.GetHashCode()) ^ mMethod.GetHashCode();
	}

	// Runs each delegate in turn; a delegate that removes itself (FingerController.nextStep) does not skip the next one.
	public static void Execute(List<EventDelegate> list) {
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del != null) {
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}
}
