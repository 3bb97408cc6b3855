// Stand-in for the Prime31 plugins' helpers: SimpleJson.decode (LitJson parses) and Utils.logObject.
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
	public static class SimpleJson
	{
		// Objects -> Dictionary<string,object>, arrays -> List<object>, whole numbers -> long, others double;
		// default(T) on text that isn't JSON or isn't a T.
		public static T decode<T>(string json)
		{
			object value = MiniJSON.Parse(json, () => new Dictionary<string, object>(), () => new List<object>(), true);
			return value is T ? (T)value : default(T);
		}
	}

	public static class Utils
	{
		// Logs the object, or each element of a list.
		public static void logObject(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string) {
				System.Console.WriteLine(obj);
				return;
			}
			foreach (object item in list)
				System.Console.WriteLine(item);
		}
	}
}
