// Stand-in for the Unity engine (UnityEngine), written for this project: the preferences, in memory.
// A missing key (or one stored with another type) reads 0, 0f or "".
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T missing)
		{
			lock (values)
			{
				object v;
				return values.TryGetValue(key, out v) && v is T ? (T)v : missing;
			}
		}

		static void Set(string key, object value) { lock (values) values[key] = value; }

		public static int GetInt(string key) { return Get(key, 0); }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static float GetFloat(string key) { return Get(key, 0f); }

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key) { return Get(key, ""); }

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void DeleteKey(string key) { lock (values) values.Remove(key); }

		internal static void Clear() { lock (values) values.Clear(); }
	}
}
