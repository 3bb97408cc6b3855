/*
 * Requests Facebook Graph data and keeps the results in static fields shared by all instances.
 * Request sends a query and routes the reply by TypeOFRequest: MYSCORE goes to GetScore, which
 * sets scoreFb, and LEADERBOARD goes to OnLeaderboardComplete, which rebuilds the parallel name,
 * score, avatar and id lists. LoginSuccess resets the player's starting totals and then asks for
 * the player's own score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp;

public class FacebookDataReciever : IPullFacebookData {

	#region Local Data

	public const string FB_APP_ID = "[fb_id]";
	static string _currentId;
	public string myname;
	public string myscore;
	TypeOFRequest typeofrequest;
	public enum TypeOFRequest
	{
		MYSCORE,
		LEADERBOARD
	}
    public static string currentId
    {
        get
        {
            return _currentId;
        }
    }
	static List<string> _userListNames;
	static  List<long> _userListScores;
	public static List<Texture2D> userListAvatars;
	public static List<string> userId;
    public static string scoreFb;

	public static List<string> userListNames
	{
		get
		{
			return FacebookDataReciever._userListNames;
		}
	}
	public static List<long> userListScores
	{
		get
		{
			return FacebookDataReciever._userListScores;
		}
	}

    /// <summary>
    /// Reports the SDK's current login state.
    /// </summary>
    public bool IsSessionValid()
    {
        bool output = FB.IsLoggedIn;
        return output;
    }

    public bool IsPermission(string[] permission)
    {
        return true;
    }
    #endregion
    public interface IFbDatasend
    {
        bool IsSessionValid();
        bool IsPermissionToPost(string[] permission);
        void Request(string query, int type);
        void OnPostGraphComplete(string error, object result);
        void RequestPermissionToPost(string req, long score);
    }
	#region Login Stuff
    /// <summary>
    /// A type other than MYSCORE or LEADERBOARD sends no request.
    /// </summary>
    public void Request(string query, TypeOFRequest type)
	{
		switch (type)
		{
			case (TypeOFRequest.MYSCORE):
			FB.API(query, Facebook.HttpMethod.GET, GetScore);
			break;

			case (TypeOFRequest.LEADERBOARD):
			FB.API(query, Facebook.HttpMethod.GET, OnLeaderboardComplete);
			break;
		}
	}
	#endregion

	#region Login & Register info

	public void LoginSuccess()
	{
		// A successful login starts from 2000 coins, 0 runs, level 1 and no power-ups. All of
		// these except the level are also written to player prefs.
		GameManager.SharedInstance.Total_Coins = 2000;
		PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);

		GameManager.SharedInstance.Total_Runs = 0;
		PlayerPrefs.SetInt("Total_Runs", GameManager.SharedInstance.Total_Runs);

		GameManager.SharedInstance.Total_level = 1;
		GameManager.SharedInstance.Total_PowerUp = 0;
		GameManager.SharedInstance.Weekly_Total_PowerUp = 0;
		PlayerPrefs.SetInt("Total_PowerUp", GameManager.SharedInstance.Total_PowerUp);
		PlayerPrefs.SetInt("WTotal_PowerUp", GameManager.SharedInstance.Weekly_Total_PowerUp);

		///-----Get my score
		string groupPath = "me/scores";
		Request(groupPath, TypeOFRequest.MYSCORE);

		GameManager.SharedInstance.GetFbDataformServer();

	}

	public void ReauthSuccess()
	{

	}

	public void GetScore(FBResult result)
	{
        // scoreFb is reset to "0" first, so an error or an empty data array leaves it at "0". For
        // data [{"score":120}] it becomes "120", and only then is ConstantUserLogin.Uniqueid set
        // to the Facebook user id.
        scoreFb = "0";
        string err = result.Error;
        
        if (err != null)
        {
            return;
        }
        
        /// we need to parse the specific info from result test.
        
        IDictionary data = (MiniJSON.jsonDecode(result.Text)) as IDictionary;
        
        
        IList dataitem = data["data"] as IList;
        if (dataitem == null || dataitem.Count == 0)
        {
            return;
        }
        IDictionary dataitem2 = dataitem[0] as IDictionary;
        
        object obj= dataitem2["score"];
        scoreFb = obj.ToString();
        ConstantUserLogin.Uniqueid = FB.UserId;

	}
	
	#endregion

	#region Leaderboard
	public void GetLeaderBoard(string fbappid)
	{
		// For app id 123 the path is "/123/scores".
		string groupPath = "/"+fbappid+"/scores";
		Request(groupPath, TypeOFRequest.LEADERBOARD);
	}

	void OnLeaderboardComplete(FBResult result)
	{

		string err = result.Error;
		
		if (err != null)
		{
			return;
		}
		// On an error the previous lists stay. Otherwise all four lists are replaced, and each
		// entry adds one item to every list, so index i refers to the same player in each; avatars
		// are added as null.
		var dict2 = SimpleJson.decode<Dictionary<string,object>>(result.Text);
		var dataitem = dict2["data"] as List<object>;
		userListAvatars = new List<Texture2D>();
		_userListNames = new List<string>();
		userId = new List<string>();
		_userListScores = new List<long>();
	
		for (int i = 0;i < dataitem.Count;i++)
		{
		
			Dictionary<string,object> item = dataitem[i] as Dictionary<string,object>;
			Dictionary<string,object> item2 = item["user"] as Dictionary<string,object>;
			
			long _score = (long)item["score"];
			
			string _rId = item2["id"] as string;
			string _rname = item2["name"] as string;

			_userListNames.Add(_rname);
			_userListScores.Add(_score);	
			userListAvatars.Add(null);
			userId.Add(_rId);
		}
		
	}
	

	#endregion
}
