// Stand-in for the Unity engine (UnityEngine), written for this project: the log goes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object sync = new object();

		static void Write(string prefix, object message)
		{
			lock (sync) Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }

		public static void LogWarning(object message) { Write("Warning: ", message); }

		public static void LogError(object message) { Write("Error: ", message); }

		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
