// Stand-in for the Unity engine (UnityEngine), written for this project: the engine's loop, driven by the
// host (the example, tests, other stand-ins). Not part of Unity's API; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Queue<Action> posted = new Queue<Action>();
		static readonly List<string> androidCalls = new List<string>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static readonly MainLoop mainLoop = new MainLoop();
		static int mainThread;
		static double lastReal;
		static bool quit;
		static string persistentDataPath, resourcesPath;
		internal static int frameCount;
		internal static float time, deltaTime, timeScale = 1f;

		public static string PersistentDataPath
		{
			get
			{
				if (persistentDataPath == null)
					persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
						?? Path.Combine(Path.Combine(Path.GetTempPath(), "UnityStandIn"), "persistentData");
				return persistentDataPath;
			}
			set { persistentDataPath = value; }
		}

		public static string ResourcesPath
		{
			get { return resourcesPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
			set { resourcesPath = value; }
		}

		// Each AndroidJavaClass/AndroidJavaObject construction and call, as "Class.method(args)".
		public static IList<string> AndroidCalls
		{
			get { lock (androidCalls) return androidCalls.ToList().AsReadOnly(); }
		}

		// Destroys every object without messages and clears all engine state.
		public static void Reset()
		{
			mainThread = Thread.CurrentThread.ManagedThreadId;
			SynchronizationContext.SetSynchronizationContext(mainLoop);
			lock (posted) posted.Clear();
			foreach (GameObject g in Objects())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			lock (objects) objects.Clear();
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
			toDestroy.Clear();
			PlayerPrefs.Clear();
			lock (androidCalls) androidCalls.Clear();
			Social.Active = null;
			Social.user.signedIn = false;
			RenderSettings.skybox = null;
			frameCount = 0;
			time = deltaTime = 0f;
			timeScale = 1f;
			clock.Restart();
			lastReal = 0;
			quit = false;
			Input.pressed = false;
			Input.releasedFrame = -1;
		}

		// One frame on the calling thread: posted actions, Start, Update, coroutines, OnGUI, Destroy.
		public static void Frame()
		{
			mainThread = Thread.CurrentThread.ManagedThreadId;
			SynchronizationContext.SetSynchronizationContext(mainLoop);
			frameCount++;
			double now = clock.Elapsed.TotalSeconds;
			deltaTime = (float)(now - lastReal) * timeScale;
			lastReal = now;
			time += deltaTime;

			Action[] actions;
			lock (posted)
			{
				actions = posted.ToArray();
				posted.Clear();
			}
			foreach (Action a in actions)
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}

			for (bool any = true; any; )
			{
				any = false;
				foreach (Component c in Components())
				{
					if (c.started || !Runs(c)) continue;
					c.started = any = true;
					Send(c, "Start");
				}
			}
			foreach (Component c in Components())
				if (c.started && Runs(c)) Send(c, "Update");

			foreach (Coroutine co in routines.ToArray())
				if (!co.done && Ready(co)) Step(co);
			routines.RemoveAll(co => co.done);

			foreach (Component c in Components())
				if (c.started && Runs(c)) Send(c, "OnGUI");

			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		public static void RunFrames(int n)
		{
			bool quitBefore = quit;
			for (int i = 0; i < n && quit == quitBefore; i++)
			{
				if (i > 0) Thread.Sleep(10);
				Frame();
			}
		}

		// Frames until done() holds, the real-time timeout passes or the application quits meanwhile.
		public static bool RunUntil(Func<bool> done, float timeoutSeconds)
		{
			bool quitBefore = quit;
			Stopwatch waited = Stopwatch.StartNew();
			while (!done() && quit == quitBefore && waited.Elapsed.TotalSeconds < timeoutSeconds)
			{
				Frame();
				if (!done()) Thread.Sleep(10);
			}
			return done();
		}

		// Runs the action on the main loop at the start of the next frame. Any thread.
		public static void Post(Action action)
		{
			lock (posted) posted.Enqueue(action);
		}

		// The main thread's context, as Unity's: async replies (WebClient's) come back on the frame loop.
		sealed class MainLoop : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { Engine.Post(() => d(state)); }
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		// The touch (or left mouse button) pointer, in screen pixels from the bottom left; a release is a tap
		// for the GUI buttons under it in the next frame.
		public static void Pointer(float x, float y, bool pressed)
		{
			if (Input.pressed && !pressed) Input.releasedFrame = frameCount + 1;
			Input.mousePosition = new Vector3(x, y, 0f);
			Input.pressed = pressed;
		}

		public static void Quit()
		{
			if (!OnMainThread())
			{
				Post(Quit);
				return;
			}
			if (quit) return;
			quit = true;
			Broadcast("OnApplicationQuit");
		}

		public static void LevelLoaded(int level) { Broadcast("OnLevelWasLoaded", level); }

		// Like UnitySendMessage: on the next frame, the method is called on every script of the active
		// object of that name.
		public static void SendMessage(string objectName, string method, string arg)
		{
			Post(() =>
			{
				GameObject g = GameObject.Find(objectName);
				if (g == null)
				{
					Debug.LogError("SendMessage: object " + objectName + " not found!");
					return;
				}
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					if (FindMethod(c.GetType(), method, 1) != null) Send(c, method, arg);
					else if (FindMethod(c.GetType(), method, 0) != null) Send(c, method);
				}
			});
		}

		// ---- inside the engine ----

		// The thread that runs the frames; until the first Frame or Reset, any thread.
		static bool OnMainThread() { return mainThread == 0 || Thread.CurrentThread.ManagedThreadId == mainThread; }

		// Objects and component lists may change on other threads (a callback making a host object).
		internal static void Register(GameObject g) { lock (objects) objects.Add(g); }

		internal static GameObject[] Objects() { lock (objects) return objects.ToArray(); }

		static List<Component> Components()
		{
			List<Component> all = new List<Component>();
			lock (objects)
				foreach (GameObject g in objects) all.AddRange(g.components);
			return all;
		}

		// A script that gets Start, Update and OnGUI: awake, enabled, alive, on an active object.
		static bool Runs(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			return b != null && b.awoken && b.enabled && !b.destroyed && b.go.activeInHierarchy;
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (Component c in Components())
				if (c is MonoBehaviour && c.awoken && !c.destroyed && c.go.activeInHierarchy) Send(c, message, args);
		}

		// The instance method of that name taking argc parameters, public or not, declared on the type or a base.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argc;
			lock (methods)
			{
				MethodInfo found;
				if (methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
				methods[key] = found;
				return found;
			}
		}

		// Calls a message method if the script has one; an exception is logged, as Unity does.
		internal static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static void Wake(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			lock (objects) g.components.Add(c);
			if (g.activeInHierarchy) Wake(c);
			return c;
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelfFlag == value) return;
			bool before = g.activeInHierarchy;
			g.activeSelfFlag = value;
			if (g.activeInHierarchy != before) Activated(g, !before);
		}

		static void Activated(GameObject g, bool active)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed) continue;
				if (active)
				{
					if (!c.awoken) Wake(c);
					else if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable");
				}
				else
				{
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
					StopCoroutines(c as MonoBehaviour, co => true);
				}
			}
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Objects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// Destruction happens at the end of the frame.
		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (!OnMainThread())
			{
				Post(() => Destroy(obj));
				return;
			}
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null)
			{
				bool active = g.activeInHierarchy;
				Component[] all = g.components.ToArray();
				foreach (Component each in all)
					if (active && each.awoken && each is Behaviour && ((Behaviour)each).enabled) Send(each, "OnDisable");
				foreach (Component each in all)
				{
					if (each.awoken) Send(each, "OnDestroy");
					each.destroyed = true;
					StopCoroutines(each as MonoBehaviour, co => true);
				}
				g.destroyed = true;
				lock (objects) objects.Remove(g);
			}
			else if (c != null)
			{
				if (c is Transform) return;
				if (c.go.activeInHierarchy && c.awoken && c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				lock (objects) c.go.components.Remove(c);
				StopCoroutines(c as MonoBehaviour, co => true);
			}
			else obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			if (OnMainThread()) Begin(co);
			else Post(() => Begin(co));
			return co;
		}

		static void Begin(Coroutine co)
		{
			if (co.owner.destroyed || co.done) return;
			routines.Add(co);
			Step(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.steppedFrame == frameCount) return false;
			if (co.owner.destroyed) { co.done = true; return false; }
			if (co.wait is WaitForSeconds) return time >= co.resumeAt;
			if (co.wait is WWW) return ((WWW)co.wait).isDone;
			if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
			return true;
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null) co.resumeAt = time + w.seconds;
		}

		// Ends the owner's coroutines that match; one that is running finishes its step and stops there.
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine co in routines.ToArray())
				if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
		}

		// ---- Android ----

		internal static void RecordAndroid(string className, string member, object[] args)
		{
			string call = className + "." + member + "(" + (args == null ? "" : string.Join(", ", args.Select(Describe).ToArray())) + ")";
			lock (androidCalls) androidCalls.Add(call);
			Debug.Log("AndroidJava: " + call);
		}

		static string Describe(object arg)
		{
			if (arg == null) return "null";
			if (arg is Array && !(arg is string)) return "[" + string.Join(", ", ((Array)arg).Cast<object>().Select(Describe).ToArray()) + "]";
			return arg.ToString();
		}
	}
}
