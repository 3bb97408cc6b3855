// Stand-in for the MiniJSON library (global class, as the game calls it): jsonDecode, with LitJson doing the parsing.
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MiniJSON
{
	// object -> Hashtable, array -> ArrayList, every number -> double; null when the text isn't JSON.
	public static object jsonDecode(string json)
	{
		return Parse(json, () => new Hashtable(), () => new ArrayList(), false);
	}

	// Reads one JSON value through LitJson's reader into the containers given; whole numbers become long when
	// wholeAsLong, else every number is a double. Null on empty text, text that isn't JSON or trailing text.
	internal static object Parse(string json, Func<IDictionary> newObject, Func<IList> newArray, bool wholeAsLong)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		try {
			JsonReader reader = new JsonReader(json);
			reader.AllowComments = false;
			reader.AllowSingleQuotedStrings = false;
			if (!reader.Read())
				return null;
			object value = Value(reader, newObject, newArray, wholeAsLong);
			return reader.Read() ? null : value;
		} catch (Exception) {
			return null;
		}
	}

	static object Value(JsonReader reader, Func<IDictionary> newObject, Func<IList> newArray, bool wholeAsLong)
	{
		switch (reader.Token) {
		case JsonToken.ObjectStart:
			IDictionary obj = newObject();
			while (Next(reader) != JsonToken.ObjectEnd) {
				string key = (string)reader.Value;
				Next(reader);
				obj[key] = Value(reader, newObject, newArray, wholeAsLong);
			}
			return obj;
		case JsonToken.ArrayStart:
			IList array = newArray();
			while (Next(reader) != JsonToken.ArrayEnd)
				array.Add(Value(reader, newObject, newArray, wholeAsLong));
			return array;
		case JsonToken.Int:
		case JsonToken.Long:
			return wholeAsLong ? (object)Convert.ToInt64(reader.Value) : Convert.ToDouble(reader.Value);
		case JsonToken.Double:
			return Convert.ToDouble(reader.Value);
		case JsonToken.String:
		case JsonToken.Boolean:
			return reader.Value;
		case JsonToken.Null:
			return null;
		}
		throw new JsonException("unexpected " + reader.Token);
	}

	static JsonToken Next(JsonReader reader)
	{
		if (!reader.Read())
			throw new JsonException("unexpected end");
		return reader.Token;
	}
}
