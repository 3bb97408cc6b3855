using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Torlara.Utils {
	/// <summary>
	/// A parsed JSON node. ToString gives the node back as compact JSON: strings quoted, whole
	/// numbers bare, booleans in lower case. Text that is not JSON, and a missing key, give a null
	/// node (printed as null) rather than a C# null.
	/// </summary>
	internal class JSONObject {
		enum Kind { Null, String, Number, Bool, Object, Array }

		Kind kind;
		string text;
		bool boolean;
		List<string> keys;
		Dictionary<string, JSONObject> fields;
		List<JSONObject> items;

		JSONObject() { }

		/// <summary>
		/// Never throws: empty or invalid text gives a null node.
		/// </summary>
		internal JSONObject(string json) {
			JSONObject parsed = null;
			try {
				int at = 0;
				parsed = ParseValue(json, ref at);
				SkipSpace(json, ref at);
				if(at != json.Length) parsed = null;
			} catch {
				parsed = null;
			}
			if(parsed != null) {
				kind = parsed.kind; text = parsed.text; boolean = parsed.boolean;
				keys = parsed.keys; fields = parsed.fields; items = parsed.items;
			}
		}

		/// <summary>
		/// A missing key, or a node that is not an object, gives a null node.
		/// </summary>
		internal JSONObject this[string key] {
			get {
				JSONObject field;
				if(kind == Kind.Object && fields.TryGetValue(key, out field)) return field;
				return new JSONObject();
			}
		}

		/// <summary>
		/// Throws when the node is not an array or the index is out of range.
		/// </summary>
		internal JSONObject this[int index] {
			get {
				if(kind != Kind.Array) throw new IndexOutOfRangeException("JSON node is not an array");
				return items[index];
			}
		}

		public override string ToString() {
			switch(kind) {
				case Kind.String: return MiniJSON.Quote(text);
				case Kind.Number: return text;
				case Kind.Bool: return boolean ? "true" : "false";
				case Kind.Object: {
					StringBuilder builder = new StringBuilder("{");
					for(int i = 0; i < keys.Count; i++) {
						if(i > 0) builder.Append(',');
						builder.Append(MiniJSON.Quote(keys[i])).Append(':').Append(fields[keys[i]].ToString());
					}
					return builder.Append('}').ToString();
				}
				case Kind.Array: {
					StringBuilder builder = new StringBuilder("[");
					for(int i = 0; i < items.Count; i++) {
						if(i > 0) builder.Append(',');
						builder.Append(items[i].ToString());
					}
					return builder.Append(']').ToString();
				}
			}
			return "null";
		}

		#region Parsing
		static void SkipSpace(string s, ref int at) {
			while(at < s.Length && (char.IsWhiteSpace(s[at]) || s[at] == '\uFEFF')) at++;
		}

		static JSONObject ParseValue(string s, ref int at) {
			SkipSpace(s, ref at);
			char c = s[at];
			if(c == '{') return ParseObject(s, ref at);
			if(c == '[') return ParseArray(s, ref at);
			if(c == '"') return new JSONObject() { kind = Kind.String, text = ParseString(s, ref at) };
			if(Literal(s, ref at, "true")) return new JSONObject() { kind = Kind.Bool, boolean = true };
			if(Literal(s, ref at, "false")) return new JSONObject() { kind = Kind.Bool, boolean = false };
			if(Literal(s, ref at, "null")) return new JSONObject();
			return ParseNumber(s, ref at);
		}

		static bool Literal(string s, ref int at, string word) {
			if(string.CompareOrdinal(s, at, word, 0, word.Length) != 0) return false;
			at += word.Length;
			return true;
		}

		static JSONObject ParseObject(string s, ref int at) {
			JSONObject node = new JSONObject() { kind = Kind.Object, keys = new List<string>(), fields = new Dictionary<string, JSONObject>() };
			at++;
			SkipSpace(s, ref at);
			if(s[at] == '}') { at++; return node; }
			while(true) {
				SkipSpace(s, ref at);
				if(s[at] != '"') throw new FormatException("key expected");
				string key = ParseString(s, ref at);
				SkipSpace(s, ref at);
				if(s[at++] != ':') throw new FormatException("colon expected");
				JSONObject value = ParseValue(s, ref at);
				if(!node.fields.ContainsKey(key)) node.keys.Add(key);
				node.fields[key] = value;
				SkipSpace(s, ref at);
				char c = s[at++];
				if(c == '}') return node;
				if(c != ',') throw new FormatException("comma expected");
			}
		}

		static JSONObject ParseArray(string s, ref int at) {
			JSONObject node = new JSONObject() { kind = Kind.Array, items = new List<JSONObject>() };
			at++;
			SkipSpace(s, ref at);
			if(s[at] == ']') { at++; return node; }
			while(true) {
				node.items.Add(ParseValue(s, ref at));
				SkipSpace(s, ref at);
				char c = s[at++];
				if(c == ']') return node;
				if(c != ',') throw new FormatException("comma expected");
			}
		}

		static string ParseString(string s, ref int at) {
			StringBuilder builder = new StringBuilder();
			at++;
			while(true) {
				char c = s[at++];
				if(c == '"') return builder.ToString();
				if(c != '\\') { builder.Append(c); continue; }
				c = s[at++];
				switch(c) {
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u': builder.Append((char)int.Parse(s.Substring(at, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture)); at += 4; break;
					default: builder.Append(c); break;
				}
			}
		}

		/// <summary>
		/// Whole numbers are kept as long, others as double, so both print back exactly.
		/// </summary>
		static JSONObject ParseNumber(string s, ref int at) {
			int start = at;
			while(at < s.Length && "+-0123456789.eE".IndexOf(s[at]) >= 0) at++;
			string literal = s.Substring(start, at - start);
			long whole;
			if(long.TryParse(literal, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole)) {
				return new JSONObject() { kind = Kind.Number, text = whole.ToString(CultureInfo.InvariantCulture) };
			}
			double real = double.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
			return new JSONObject() { kind = Kind.Number, text = MiniJSON.Serialize(real) };
		}
		#endregion
	}
}
