// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaException: the "Java" side is a C# object of the game
// assembly, reached by reflection (the phone stand-in plays the Android activity).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object target;

		internal AndroidJavaObject() { }
		internal AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Convert<ReturnType>(Invoke(methodName, args)); }

		public void Dispose() { target = null; }

		object Invoke(string methodName, object[] args)
		{
			if (target == null)
				throw new AndroidJavaException("java.lang.NullPointerException: " + methodName);
			args = args ?? new object[0];
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke(target, args);
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}

		// Java objects come back wrapped; primitives and strings as they are; a null object as null.
		internal static T Convert<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}
}
