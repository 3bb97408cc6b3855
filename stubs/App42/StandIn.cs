// Stand-in for the App42 service: the server's memory (documents, users, files, device tokens, pushes), how answers
// reach the callbacks, and the seeding calls tests and tries use. Not part of the client API; the game never calls it.
using System;
using System.Collections.Generic;
using LitJson;

namespace com.shephertz.app42.paas.sdk.csharp.StandIn
{
	public static class App42StandIn
	{
		internal static readonly object Gate = new object();
		internal static readonly Dictionary<string, List<StoredDoc>> Collections = new Dictionary<string, List<StoredDoc>>();
		internal static readonly Dictionary<string, StoredUser> Users = new Dictionary<string, StoredUser>();
		internal static readonly List<StoredFile> Files = new List<StoredFile>();
		internal static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
		static readonly List<KeyValuePair<string, string>> pushes = new List<KeyValuePair<string, string>>();

		// The server's clock, read by the custom code scripts.
		public static Func<DateTime> Clock = () => DateTime.Now;

		// Empties the server and the client's logged-in user.
		public static void Reset()
		{
			lock (Gate) {
				Collections.Clear(); Users.Clear(); Files.Clear(); Tokens.Clear(); pushes.Clear();
				Clock = () => DateTime.Now;
			}
			App42API.SetLoggedInUser(null);
		}

		// Stores a JSON object document as an insert would.
		public static void AddDocument(string dbName, string collectionName, string json)
		{
			StoredDoc doc = StoredDoc.Parse(json);
			if (doc == null)
				throw new ArgumentException("not a JSON object: " + json);
			lock (Gate)
				Collection(dbName, collectionName).Add(doc);
		}

		// The documents' JSON text, in insertion order.
		public static List<string> Documents(string dbName, string collectionName)
		{
			lock (Gate)
				return Collection(dbName, collectionName).ConvertAll(d => d.Json);
		}

		public static void AddUser(string userName, string password, string email, string firstName = null)
		{
			lock (Gate)
				Users[userName] = new StoredUser { Name = userName, Password = password, Email = email, FirstName = firstName };
		}

		public static void AddFile(string name, string userName, string url, string description = "", string tinyUrl = null)
		{
			lock (Gate)
				Files.Add(new StoredFile { Name = name ?? "", UserName = userName ?? "", Url = url, TinyUrl = tinyUrl ?? url, Description = description ?? "" });
		}

		public static string DeviceToken(string userName)
		{
			lock (Gate)
				return userName != null && Tokens.ContainsKey(userName) ? Tokens[userName] : null;
		}

		// Messages pushed so far: key the user (null when sent to all), value the message.
		public static List<KeyValuePair<string, string>> Pushes()
		{
			lock (Gate)
				return new List<KeyValuePair<string, string>>(pushes);
		}

		internal static void Pushed(string userName, string message) { pushes.Add(new KeyValuePair<string, string>(userName, message)); }

		internal static List<StoredDoc> Collection(string dbName, string collectionName)
		{
			string key = dbName + "/" + collectionName;
			List<StoredDoc> docs;
			if (!Collections.TryGetValue(key, out docs))
				Collections[key] = docs = new List<StoredDoc>();
			return docs;
		}

		// Each request ends in one callback, run on the engine's main loop after the call has returned.
		internal static void Succeed(App42CallBack callBack, object response)
		{
			if (callBack != null)
				UnityEngine.StandIn.Engine.Post(() => callBack.OnSuccess(response));
		}

		internal static void Fail(App42CallBack callBack, string appErrorCode, int httpErrorCode, string details)
		{
			App42Exception error = Error(appErrorCode, httpErrorCode, details);
			if (callBack != null)
				UnityEngine.StandIn.Engine.Post(() => callBack.OnException(error));
		}

		internal static App42Exception Error(string appErrorCode, int httpErrorCode, string details)
		{
			var body = new Dictionary<string, string> {
				{ "httpErrorCode", httpErrorCode.ToString() }, { "appErrorCode", appErrorCode }, { "details", details }
			};
			return new App42Exception(JsonMapper.ToJson(body));
		}

		// Error codes of this stand-in.
		internal const string NoDocument = "2601", UserExists = "2001", BadPassword = "2002", NoUser = "2000",
			NoFile = "2100", NoDevice = "1700", BadRequest = "1400";
	}

	internal class StoredDoc
	{
		internal string Json;
		internal JsonData Data;

		internal static StoredDoc Parse(string json)
		{
			JsonData data;
			try { data = json == null ? null : JsonMapper.ToObject(json); }
			catch (Exception) { return null; }
			if (data == null || !data.IsObject)
				return null;
			return new StoredDoc { Json = json, Data = data };
		}

		// A top-level field as text (strings as they are, other values as JSON); null when absent.
		internal string Field(string key)
		{
			if (key == null || !Data.ContainsKey(key) || Data[key] == null)
				return null;
			JsonData value = Data[key];
			return value.IsString ? (string)value : value.ToJson();
		}

		// Numbers compare as numbers when both sides parse, anything else as text.
		internal static int Compare(string a, string b)
		{
			const System.Globalization.NumberStyles style = System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint;
			decimal x, y;
			if (decimal.TryParse(a, style, System.Globalization.CultureInfo.InvariantCulture, out x)
			    && decimal.TryParse(b, style, System.Globalization.CultureInfo.InvariantCulture, out y))
				return x.CompareTo(y);
			return string.CompareOrdinal(a, b);
		}

		internal bool Matches(string key, object value)
		{
			string field = Field(key);
			return field != null && value != null
				&& Compare(field, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)) == 0;
		}
	}

	internal class StoredUser
	{
		internal string Name, Password, Email, FirstName;
	}

	internal class StoredFile
	{
		internal string Name, UserName, Url, TinyUrl, Description;
	}
}
