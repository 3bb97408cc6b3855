using LitJson;

namespace Torlara.Utils {
	/// <summary>
	/// A JSON node read by LitJson. ToString gives the node back as compact JSON: strings quoted,
	/// whole numbers bare, booleans in lower case. Text that is not a JSON object or array, a JSON
	/// null and a missing key give a null node (printed as null) rather than a C# null.
	/// </summary>
	internal class JSONObject {
		readonly JsonData data;

		JSONObject(JsonData data) {
			this.data = data;
		}

		internal JSONObject(string json) {
			try {
				data = JsonMapper.ToObject(json);
			} catch(JsonException) {
			}
		}

		internal JSONObject this[string key] {
			get { return new JSONObject(data != null && data.IsObject && data.ContainsKey(key) ? data[key] : null); }
		}

		/// <summary>
		/// Throws when the index is out of range or the node is null.
		/// </summary>
		internal JSONObject this[int index] {
			get { return new JSONObject(data[index]); }
		}

		public override string ToString() {
			return data == null || data.GetJsonType() == JsonType.None ? "null" : data.ToJson();
		}
	}
}
