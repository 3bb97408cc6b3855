/*
 * Hashtable lookups that return a default for a missing key: an empty string from GetObject, and 0
 * from GetIntObject, which also gives 0 for values that are not parseable strings.
 */
using System.Collections;
using UnityEngine;

public static class MethodExtension {
	public static object GetObject (this Hashtable h, string Key) {
		if(h.ContainsKey(Key)) return h[Key];
		return string.Empty;
	}
	public static int GetIntObject (this Hashtable h, string Key) {
		if(h.ContainsKey(Key)) { 
			 int temp = 0;
			 return (int.TryParse(h[Key] as string,out temp)) ? temp : 0;
		}
		return 0;
	}
}
