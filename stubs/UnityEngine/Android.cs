// Stand-in for the Unity engine (UnityEngine), written for this project: the bridge to Java. There is no Java
// here: each construction and call is recorded in Engine.AndroidCalls and logged, and never throws.
// Objects asked for come back as new AndroidJavaObjects, other answers as the type's default.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Engine.RecordAndroid(className, "<init>", args);
		}

		internal AndroidJavaObject(string className, bool recorded)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args) { Engine.RecordAndroid(className, methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			Engine.RecordAndroid(className, fieldName, null);
			return Answer<T>(fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Engine.RecordAndroid(className, methodName, args);
			return Answer<T>(methodName);
		}

		T Answer<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
			return default(T);
		}

		public void Dispose() { }

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
			Engine.RecordAndroid(className, "<class>", null);
		}
	}
}
