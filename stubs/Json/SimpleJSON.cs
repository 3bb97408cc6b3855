// Stand-in for the SimpleJSON library: a JSON string node (JObject) and object node (JSONClass), as the custom-code calls use them.
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace SimpleJSON
{
	public class JObject
	{
		readonly string value;

		protected JObject() { }

		JObject(string value) { this.value = value; }

		public virtual JObject this[string key] { get { return null; } }

		public static implicit operator JObject(string value) { return value == null ? null : new JObject(value); }

		// A string node gives its text, an object node its JSON.
		public static implicit operator string(JObject node) { return node == null ? null : node.value ?? node.ToString(); }

		// JSON text: the quoted string here (LitJson writes no bare top-level value, so it goes in an array).
		public override string ToString() { return Quote(value); }

		internal static string Quote(string text)
		{
			string array = JsonMapper.ToJson(new string[] { text });
			return array.Substring(1, array.Length - 2);
		}
	}

	public class JSONClass : JObject
	{
		readonly List<KeyValuePair<string, JObject>> items = new List<KeyValuePair<string, JObject>>();

		public JSONClass() { }

		public void Add(string key, JObject value)
		{
			items.RemoveAll(item => item.Key == key);
			items.Add(new KeyValuePair<string, JObject>(key, value));
		}

		public override JObject this[string key] {
			get {
				foreach (KeyValuePair<string, JObject> item in items)
					if (item.Key == key)
						return item.Value;
				return null;
			}
		}

		public override string ToString()
		{
			StringBuilder json = new StringBuilder("{");
			foreach (KeyValuePair<string, JObject> item in items) {
				if (json.Length > 1)
					json.Append(',');
				json.Append(Quote(item.Key)).Append(':').Append(item.Value == null ? "null" : item.Value.ToString());
			}
			return json.Append('}').ToString();
		}
	}
}
