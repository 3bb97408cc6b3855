using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Torlara.Utils {
	/// <summary>
	/// Writes dictionaries, lists, strings, booleans and numbers as compact, single-line JSON.
	/// </summary>
	internal static class MiniJSON {
		internal static string Serialize(object obj) {
			StringBuilder builder = new StringBuilder();
			Write(builder, obj);
			return builder.ToString();
		}

		static void Write(StringBuilder builder, object value) {
			if(value == null) {
				builder.Append("null");
			} else if(value is string || value is char) {
				builder.Append(Quote(value.ToString()));
			} else if(value is bool) {
				builder.Append((bool)value ? "true" : "false");
			} else if(value is IDictionary) {
				IDictionary dictionary = (IDictionary)value;
				builder.Append('{');
				bool first = true;
				foreach(DictionaryEntry entry in dictionary) {
					if(!first) builder.Append(',');
					first = false;
					builder.Append(Quote(entry.Key.ToString())).Append(':');
					Write(builder, entry.Value);
				}
				builder.Append('}');
			} else if(value is IList) {
				builder.Append('[');
				bool first = true;
				foreach(object item in (IList)value) {
					if(!first) builder.Append(',');
					first = false;
					Write(builder, item);
				}
				builder.Append(']');
			} else if(value is float || value is double) {
				double real = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				builder.Append(real == Math.Floor(real) && Math.Abs(real) < 1e15
					? ((long)real).ToString(CultureInfo.InvariantCulture)
					: (value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : real.ToString("R", CultureInfo.InvariantCulture)));
			} else if(value is IConvertible && !(value is Enum)) {
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			} else {
				builder.Append(Quote(value.ToString()));
			}
		}

		/// <summary>
		/// Escapes only the quote, the backslash and control characters (never the slash).
		/// </summary>
		internal static string Quote(string text) {
			StringBuilder builder = new StringBuilder("\"");
			foreach(char c in text) {
				switch(c) {
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if(c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
						else builder.Append(c);
						break;
				}
			}
			return builder.Append('"').ToString();
		}
	}
}
