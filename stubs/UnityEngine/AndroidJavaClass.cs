// Stand-in for UnityEngine.AndroidJavaClass: binds to the C# type of the game assembly with the Java class's full
// name; none gives the ClassNotFoundException Unity raises.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null)
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		// A public static field or property of the class.
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			FieldInfo f = type.GetField(fieldName, flags);
			if (f != null)
				return Convert<FieldType>(f.GetValue(null));
			PropertyInfo p = type.GetProperty(fieldName, flags);
			if (p != null)
				return Convert<FieldType>(p.GetValue(null));
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
		}
	}
}
