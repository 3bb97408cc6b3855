// Stand-in for the Unity engine (UnityEngine), written for this project: components and scripts.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Components and script bases that hold state only: Engine reads these fields to send messages
	/// and to step coroutines, and StartCoroutine by name also finds non-public methods.
	/// </summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go != null ? go.transform : null; } }

		public T GetComponent<T>() { return go != null ? go.GetComponent<T>() : default(T); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && go != null && go.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		// Starts the instance method of that name (public or not) with the one argument.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = new object[m.GetParameters().Length];
			if (args.Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args[0] = value != null && p.IsPrimitive && value.GetType() != p ? Convert.ChangeType(value, p) : value;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		// Nothing in the project calls Invoke, so there is never anything to cancel.
		public void CancelInvoke(string methodName) { }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
