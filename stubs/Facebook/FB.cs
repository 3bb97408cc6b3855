// Stand-in for the Facebook SDK's FB class and FBResult (global, as the game calls them): one stand-in user
// (Facebook.StandIn), Graph answers from its own data, callbacks delivered on the engine's main loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook;

public static class FB
{
	static bool loggedIn;

	public static bool IsLoggedIn { get { return loggedIn; } }

	public static string UserId { get { return loggedIn ? StandIn.UserId : ""; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		Deliver(() => { if (onInitComplete != null) onInitComplete(); });
	}

	// A cancel leaves the player logged out with no error; no stand-in user is an error.
	public static void Login(string scope, Action<FBResult> callback)
	{
		FBResult result;
		if (StandIn.TakeCancel()) {
			loggedIn = false;
			result = new FBResult("{\"cancelled\":true}");
		} else if (string.IsNullOrEmpty(StandIn.UserId))
			result = new FBResult("", "No Facebook account on this device");
		else {
			loggedIn = true;
			result = new FBResult("{\"is_logged_in\":true,\"user_id\":" + Json(StandIn.UserId) + "}");
		}
		Deliver(() => { if (callback != null) callback(result); });
	}

	public static void Logout()
	{
		loggedIn = false;
	}

	// Graph paths: GET "me", "me/scores", "<app>/scores"; a POST (the game's feed post) answers with a post id.
	public static void API(string query, HttpMethod method, Action<FBResult> callback)
	{
		FBResult result = Answer(query ?? "", method);
		Deliver(() => { if (callback != null) callback(result); });
	}

	internal static void Reset() { loggedIn = false; }

	static FBResult Answer(string query, HttpMethod method)
	{
		if (!loggedIn)
			return new FBResult("", "An active access token must be used to query information about the current user.");
		string path = query.Trim('/');
		string[] steps = path.Split('/');
		if (method == HttpMethod.GET && path == "me")
			return new FBResult("{\"id\":" + Json(StandIn.UserId) + ",\"name\":" + Json(StandIn.UserName)
				+ (StandIn.UserEmail == null ? "" : ",\"email\":" + Json(StandIn.UserEmail)) + "}");
		if (method == HttpMethod.GET && steps.Length == 2 && steps[1] == "scores")
			return new FBResult(Scores(steps[0] == "me" ? StandIn.UserId : null));
		if (method == HttpMethod.POST) {
			StandIn.Posts.Add(query);
			return new FBResult("{\"id\":" + Json(StandIn.UserId + "_post") + "}");
		}
		return new FBResult("", "Unsupported request: " + method + " " + query);
	}

	// {"data":[{"score":n,"user":{"id":..,"name":..}}]}, highest first; only that user's when userId is given.
	static string Scores(string userId)
	{
		List<string> items = new List<string>();
		foreach (KeyValuePair<string, KeyValuePair<string, long>> entry in StandIn.SortedScores())
			if (userId == null || entry.Key == userId)
				items.Add("{\"score\":" + entry.Value.Value.ToString(CultureInfo.InvariantCulture) + ",\"user\":{\"id\":"
					+ Json(entry.Key) + ",\"name\":" + Json(entry.Value.Key) + "}}");
		return "{\"data\":[" + string.Join(",", items.ToArray()) + "]}";
	}

	static string Json(string text)
	{
		return text == null ? "null" : ((SimpleJSON.JObject)text).ToString();
	}

	static void Deliver(Action action)
	{
		UnityEngine.StandIn.Engine.Post(action);
	}
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}
