using System.Collections.Generic;
using System.Linq;
using System.Net;
using AdServerStandIn;
using AssemblyCSharp;
using com.csharp.ixnorix;
using com.shephertz.app42.paas.sdk.csharp;
using Social = com.shephertz.app42.paas.sdk.csharp.social.Social;
using com.shephertz.app42.paas.sdk.csharp.StandIn;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Jobs G2–G7: sign-up, e-mail login, the player's document, logout, Facebook, player leaderboards.
[Collection("Engine")]
public class GameAccountsTests
{
	/// <summary>
	/// DB and PLAYERS come from GameManager, so the tests read the same collection the game writes;
	/// the reward collection is named here as a literal.
	/// </summary>
	const string DB = GameManager.DATABASE, PLAYERS = GameManager.PLAYER_COLLECTION, REWARDS = "RewardManagement";
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets a fresh
	/// GameFixture.
	/// </summary>
	readonly GameFixture game = new GameFixture();

	GameManager M { get { return game.Manager; } }

	static List<JsonData> Docs(string collection = PLAYERS)
	{
		return App42StandIn.Documents(DB, collection).ConvertAll(JsonMapper.ToObject);
	}

	/// <summary>
	/// The first document whose "id" matches, or null when there is none, since List.Find gives the
	/// default.
	/// </summary>
	static JsonData Player(string id)
	{
		return Docs().Find(d => (string)d["id"] == id);
	}

	/// <summary>
	/// Null when the player has no document, so a wait on a field also covers the document not
	/// being there yet.
	/// </summary>
	static string Field(string id, string key)
	{
		JsonData doc = Player(id);
		return doc == null ? null : (string)doc[key];
	}

	// A player document as the game writes it.
	static void AddPlayer(string id, string name, int runs, int coins = 2000, string login = "customUser", int? sortRuns = null)
	{
		// Counts are written as quoted strings, while sortRuns is a bare JSON number that defaults
		// to runs. For example, AddPlayer("p2", "P2", 200) stores runs "200" and sortRuns 200.
		// Levels, powerUps and weeklyPowerUps are always 3, 4 and 2, the values G3 expects after
		// loading.
		App42StandIn.AddDocument(DB, PLAYERS, "{\"id\":\"" + id + "\",\"Usename\":\"" + name + "\",\"coins\":\"" + coins + "\",\"runs\":\"" + runs
			+ "\",\"typeOfLogin\":\"" + login + "\",\"levels\":\"3\",\"powerUps\":\"4\",\"weeklyPowerUps\":\"2\",\"sortRuns\":" + (sortRuns ?? runs) + "}");
	}

	static void SignUp(string name, string email)
	{
		// The sign-up flow reads its input from these static fields; the fixed password "secret"
		// is the one G2 later logs in with.
		ConstantUserLogin.userName = name;
		ConstantUserLogin.emailId = email;
		ConstantUserLogin.password = "secret";
		// Sign-up starts with a lookup of the name in the players' "Usename" field, and its answer
		// decides between a new account and a popup.
		new DataFetcher(GameManager.sp, DB, PLAYERS, "Usename", name).FetchDataForSignUpValidation();
	}

	static void Login(string email, string password)
	{
		ConstantUserLogin.emailId = email;
		ConstantUserLogin.password = password;
		// The credentials are also set in ConstantUserLogin before the App42 user service is
		// called with a UserLoginResponse as its callback.
		GameManager.sp.BuildUserService().Authenticate(email, password, new UserLoginResponse());
	}

	// The Facebook login the screens start, with the stand-in's account.
	static FacebookDataReciever FacebookLogin(string id, string name, long score)
	{
		Facebook.StandIn.SetUser(id, name, name.ToLower() + "@fb.example");
		Facebook.StandIn.SetScore(id, name, score);
		FacebookDataReciever reciever = new FacebookDataReciever();
		FaceBookLoginmanager login = new FaceBookLoginmanager(reciever);
		login.Init();
		login.Login();
		// The receiver is returned so a test can call LoginSuccess or ask for the leaderboard.
		return reciever;
	}

	[Fact]
	public void G2_SignUp_FreeName_CreatesUserAndSavesPlayer()
	{
		UserResponse.isSuccesfulLogin = false;
		// Both keys are set to 5 first, so the sum checked below shows that sign-up changed them.
		PlayerPrefs.SetInt("WCurrentMatchRunsSET", 5);
		PlayerPrefs.SetInt("QTargetRunsSET", 5);
		SignUp("ravi", "ravi@mail.example");
		// A false issavedata in the condition means the save chain has finished, not just that the
		// document appeared.
		Assert.True(game.RunUntil(() => Player("ravi@mail.example") != null && UserResponse.isSuccesfulLogin && !GameManager.issavedata));
		Assert.Equal("ravi", Field("ravi@mail.example", "Usename"));
		Assert.Equal("2000", Field("ravi@mail.example", "coins"));
		Assert.Equal("0", Field("ravi@mail.example", "runs"));
		Assert.Equal(2000, M.Total_Coins);
		Assert.Equal("once", PlayerPrefs.GetString("timesPlay"));
		Assert.Equal("ravi@mail.example", ConstantUserLogin.Uniqueid);
		Assert.Equal(POP_TYPE.NONE, GameManager.currentPopUp);
		// A deleted key also reads 0 in PlayerPrefs, so this passes whether the game zeroes the
		// keys or removes them.
		Assert.Equal(0, PlayerPrefs.GetInt("WCurrentMatchRunsSET") + PlayerPrefs.GetInt("QTargetRunsSET"));
		Assert.Equal("", PlayerPrefs.GetString("ServerLoginpassword"));   // the device keeps no password

		// The account logs in with its password and keeps the name as the profile's first name.
		ConstantUserLogin.userName = "";
		// The name is cleared first, so the wait below can pass only once the login puts the
		// profile's first name back.
		Login("ravi@mail.example", "secret");
		Assert.True(game.RunUntil(() => ConstantUserLogin.userName == "ravi"));
		Assert.Equal("", PlayerPrefs.GetString("ServerLoginpassword"));
	}

	// A profile the server refuses to save ends the sign-up's connecting; an account without a profile ends the login.
	[Fact]
	public void Profile_RefusedOrMissing_EndsConnecting()
	{
		UserResponse.isSuccesfulLogin = false;
		SignUp("ravi", "ravi@mail.example");
		Assert.True(game.RunUntil(() => UserResponse.isSuccesfulLogin));
		App42StandIn.Reset();   // the account is gone: the save is refused (2000)
		GameManager.isTryToConnectServer = true;
		// The constructor on its own starts the profile save.
		new UpdateUserProfile(GameManager.sp, UpdateUserProfile._user);
		Assert.True(game.RunUntil(() => !GameManager.isTryToConnectServer));

		// This user is added without a fourth value, unlike the users in the G3 tests.
		App42StandIn.AddUser("neo@mail.example", "pw", "neo@mail.example");
		GameManager.isTryToConnectServer = true;
		Login("neo@mail.example", "pw");
		Assert.True(game.RunUntil(() => !GameManager.isTryToConnectServer));
		Assert.False(UserResponse.isSuccesfulLogin);
	}

	[Theory]
	[InlineData(true, POP_TYPE.USERNAMEALREADYEXIST)]
	[InlineData(false, POP_TYPE.ALREADY_EXIST_USER)]
	public void G2_SignUp_TakenNameOrEmail_ShowsPopup(bool nameTaken, POP_TYPE popup)
	{
		if (nameTaken)
			AddPlayer("other@mail.example", "ravi", 10);
		else
			App42StandIn.AddUser("ravi@mail.example", "old", "ravi@mail.example");
		// This test's expected values rest on the coins being 2000 before the sign-up.
		M.Total_Coins = 2000;   // with no runs: the values a free name's check (2601) also gives
		UserResponse.isSuccesfulLogin = false;
		SignUp("ravi", "ravi@mail.example");
		Assert.True(game.RunUntil(() => GameManager.currentPopUp == popup));
		// Ten more frames after the popup let any later callback run before the test checks that
		// nothing was saved or loaded.
		Engine.RunFrames(10);
		Assert.Null(Player("ravi@mail.example"));
		// No other player's document is loaded into the session.
		Assert.Equal(new object[] { 2000, 0, 0, false, "" }, new object[] { M.Total_Coins, M.Total_Runs, M.Total_PowerUp,
			UserResponse.isSuccesfulLogin, PlayerPrefs.GetString("ServerLoginCredit") });
	}

	[Fact]
	public void G3_EmailLogin_FirstLoadsStoredPlayerAndReward_LaterSaves()
	{
		App42StandIn.AddUser("asha@mail.example", "pw", "asha@mail.example", "Asha");
		AddPlayer("asha@mail.example", "Asha", 320, 1500);
		App42StandIn.AddDocument(DB, REWARDS, "{\"id\":\"asha@mail.example\",\"userName\":\"Asha\",\"rewardRun\":\"75\",\"typeOfLogin\":\"customUser\"}");
		Login("asha@mail.example", "pw");
		// The 75 comes from the reward document's "rewardRun" and the 1500 from the player
		// document.
		Assert.True(game.RunUntil(() => M.Total_Coins == 1500 && PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns") == 75));
		// 3, 4 and 2 are the fixed values AddPlayer writes.
		Assert.Equal(new[] { 320, 3, 4, 2 }, new[] { M.Total_Runs, M.Total_level, M.Total_PowerUp, M.Weekly_Total_PowerUp });
		Assert.Equal(3, PlayerPrefs.GetInt("Total_level"));
		Assert.Equal("Asha", ConstantUserLogin.userName);

		M.Total_Coins = 1700;
		// A second login with changed coins must update the stored document.
		Login("asha@mail.example", "pw");
		Assert.True(game.RunUntil(() => Field("asha@mail.example", "coins") == "1700"));
		Assert.True(UserResponse.isSuccesfulLogin);
		// A single document shows the second login updated the stored one instead of inserting
		// another.
		Assert.Single(Docs());
	}

	// A first login without stored data: the not-found answers (2601) give the new-player values.
	[Fact]
	public void G3_EmailLogin_NothingStored_GivesDefaults()
	{
		App42StandIn.AddUser("new@mail.example", "pw", "new@mail.example", "Neo");
		// The coins and weekly runs are set to other values first, so the wait shows both replaced
		// by the defaults of 2000 and 0.
		M.Total_Coins = 5;
		PlayerPrefs.SetInt("Weekly_Tournament_TotalRuns", 9);
		Login("new@mail.example", "pw");
		Assert.True(game.RunUntil(() => M.Total_Coins == 2000 && PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns") == 0));
		Assert.Equal(new[] { 0, 1 }, new[] { M.Total_Runs, M.Total_level });
	}

	[Theory]
	[InlineData("wrong", POP_TYPE.USERNOTAUTHENTIATION)]      // 2002
	[InlineData(null, POP_TYPE.ISSUEWITHLOGINWITHSERVER)]     // no such user (2000)
	public void G3_EmailLogin_Refused_ShowsPopup(string password, POP_TYPE popup)
	{
		if (password != null)
			App42StandIn.AddUser("asha@mail.example", "pw", "asha@mail.example", "Asha");
		// The connecting flag is set beforehand, so its clearing by the refused login can be
		// checked.
		GameManager.isTryToConnectServer = true;
		// With null no user is added, so any password serves; "pw" is used.
		Login("asha@mail.example", password ?? "pw");
		Assert.True(game.RunUntil(() => GameManager.currentPopUp == popup));
		Assert.False(GameManager.isTryToConnectServer);
		Assert.False(UserResponse.isSuccesfulLogin);
	}

	[Fact]
	public void G4_PlayerData_InsertUpdateAndLoad()
	{
		ConstantUserLogin.Uniqueid = "kiran@mail.example";
		ConstantUserLogin.userName = "Kiran";
		// These values go out through the save and come back through the load below.
		M.Total_Coins = 2500; M.Total_Runs = 40; M.Total_level = 2; M.Total_PowerUp = 1; M.Weekly_Total_PowerUp = 3;
		M.SavePlayerDataToServer();
		Assert.True(game.RunUntil(() => Player("kiran@mail.example") != null && !GameManager.issavedata));
		JsonData doc = Player("kiran@mail.example");
		Assert.True(doc["coins"].IsString && doc["levels"].IsString && doc["powerUps"].IsString);
		// The sort key is stored as a number while the other counts are strings.
		Assert.True(doc["sortRuns"].IsInt);

		M.Total_Runs = 90;
		M.SavePlayerDataToServer();
		Assert.True(game.RunUntil(() => Field("kiran@mail.example", "runs") == "90"));
		Assert.Equal(90, (int)Player("kiran@mail.example")["sortRuns"]);
		// Still one document after the second save: the save updated the document.
		Assert.Single(Docs());

		// Everything is zeroed so the values checked after GetDataFromServer can only come from
		// the server.
		M.Total_Coins = M.Total_Runs = M.Total_level = M.Total_PowerUp = M.Weekly_Total_PowerUp = 0;
		M.GetDataFromServer();
		Assert.True(game.RunUntil(() => M.Total_Runs == 90));
		Assert.Equal(new[] { 2500, 2, 1, 3 }, new[] { M.Total_Coins, M.Total_level, M.Total_PowerUp, M.Weekly_Total_PowerUp });
		// The load also copies coins, runs and level into these PlayerPrefs keys.
		Assert.Equal(new[] { 2500, 90, 2 }, new[] { PlayerPrefs.GetInt("Initial_coin"), PlayerPrefs.GetInt("Total_Runs"), PlayerPrefs.GetInt("Total_level") });
	}

	// A document without levels or power-ups still loads its coins and runs and completes the login.
	[Fact]
	public void PlayerDocument_WithoutLevelsOrPowerUps_LoadsCoinsAndRuns()
	{
		ConstantUserLogin.Uniqueid = "kiran@mail.example";
		App42StandIn.AddDocument(DB, PLAYERS, "{\"id\":\"kiran@mail.example\",\"coins\":\"1500\",\"runs\":\"70\"}");
		UserResponse.isSuccesfulLogin = false;
		M.GetDataFromServer();
		// The login flag becoming true is the sign that the load finished.
		Assert.True(game.RunUntil(() => UserResponse.isSuccesfulLogin));
		Assert.Equal(new[] { 1500, 70 }, new[] { M.Total_Coins, M.Total_Runs });
	}

	// The readers take numbers only as strings: a document with JSON numbers loads nothing.
	[Fact]
	public void PlayerDocument_NumbersAreReadAsStrings()
	{
		ConstantUserLogin.Uniqueid = "kiran@mail.example";
		App42StandIn.AddDocument(DB, PLAYERS, "{\"id\":\"kiran@mail.example\",\"coins\":1500,\"runs\":\"5\",\"levels\":\"1\",\"powerUps\":\"0\",\"weeklyPowerUps\":\"0\"}");
		// Coins are set to 7, a value no load would write, so unchanged coins show nothing was
		// loaded.
		M.Total_Coins = 7;
		M.GetDataFromServer();
		// A fixed number of frames, since there is no change to wait for.
		Engine.RunFrames(5);
		Assert.Equal(7, M.Total_Coins);
	}

	// SaveData's id: the Facebook id for a logged-in Facebook player, else the unique id.
	[Theory]
	[InlineData(true, true, "fb7", "facebookUser")]
	[InlineData(false, true, "kiran@mail.example", "customUser")]
	public void PlayerId_Rule(bool facebookPlayer, bool facebookSession, string id, string login)
	{
		// The same e-mail id and Facebook user serve every row; only the player flag decides which
		// id the document gets.
		ConstantUserLogin.Uniqueid = "kiran@mail.example";
		Facebook.StandIn.SetUser("fb7", "Kiran", null);
		if (facebookSession)
			FB.Login("email", null);
		Engine.RunFrames(2);
		M.isLoginAsFacebookUser = facebookPlayer;
		M.SavePlayerDataToServer();
		// Exactly one document, with the save chain finished, before its login type is read.
		Assert.True(game.RunUntil(() => Docs().Count == 1 && !GameManager.issavedata));
		Assert.Equal(login, Field(id, "typeOfLogin"));
	}

	[Theory]
	[InlineData("found")]
	[InlineData("not found")]
	[InlineData("other error")]
	public void G5_Logout(string answer)
	{
		ConstantUserLogin.Uniqueid = "dev@mail.example";
		if (answer == "found")
			AddPlayer("dev@mail.example", "Dev", 10);
		// The "other error" case sends text that is not JSON; the other cases send a document with
		// coins "900".
		string json = answer == "other error" ? "not a document" : "{\"id\":\"dev@mail.example\",\"Usename\":\"Dev\",\"coins\":\"900\",\"runs\":\"60\"}";
		// The state, the logout flag and the loader are set beforehand so that the logout's
		// changes to each can be checked.
		GameStates.SetCurrent_State_TO(GAME_STATE.MAIN_MENU);
		GameManager.isUserAllowToLogOut = true;
		game.Loading.SetLoaderForIPL(true);
		new SaveData(GameManager.sp, json, DB, PLAYERS).UpdateDataBaseForLogout();
		Assert.True(game.RunUntil(() => !GameManager.isUserAllowToLogOut));
		Assert.False(game.Loading.isLoaderForIPLOn);
		if (answer == "other error") {
			// On this path the state stays at the main menu and the NONETWORK popup is shown.
			Assert.Equal(POP_TYPE.NONETWORK, GameManager.currentPopUp);
			Assert.Equal(GAME_STATE.MAIN_MENU, GameStates.currentState);
			return;
		}
		Assert.Equal(GAME_STATE.MAINMENU_FBLOGIN, GameStates.currentState);
		// Coins "900" come from the JSON passed to SaveData, whether the document was found and
		// updated or was not found and inserted.
		Assert.True(game.RunUntil(() => Field("dev@mail.example", "coins") == "900"));
		Assert.Single(Docs());
	}

	// Errors other than not found (a lost connection, a server error): the logout ends with its popup, a failed delete
	// frees the insert for later saves, and a Facebook player's lookup keeps the values loaded.
	[Fact]
	public void OtherErrors_EndLogout_FreeInsert_KeepPlayer()
	{
		ConstantUserLogin.Uniqueid = "dev@mail.example";
		// The message of a lost connection, passed straight to the callbacks below without any
		// server call.
		System.Exception offline = new System.Exception("Unable to connect to the remote server");
		SaveData save = new SaveData(GameManager.sp, "{\"id\":\"dev@mail.example\"}", DB, PLAYERS);
		game.Loading.SetLoaderForIPL(true);
		((App42CallBack)new UserLogOutResponse(save)).OnException(offline);
		Assert.False(game.Loading.isLoaderForIPLOn);
		Assert.Equal(POP_TYPE.NONETWORK, GameManager.currentPopUp);

		GameManager.issavedata = true;   // the insert chain of a save that found no document
		new DeletePlayerDataCallBack(save).OnException(offline);
		// After the failed delete, the save must still insert the document.
		M.SavePlayerDataToServer();
		Assert.True(game.RunUntil(() => Player("dev@mail.example") != null));

		M.Total_Coins = 3100;
		// The Facebook lookup's callback is a non-public nested type of DataFetcher, so it is made
		// by reflection.
		var lookup = (App42CallBack)System.Activator.CreateInstance(
			typeof(DataFetcher).GetNestedType("FetchDataResponseOfFb", System.Reflection.BindingFlags.NonPublic));
		// A 401 answer with app code 1401 is an error other than not found, so the coins set just
		// above must stay at 3100.
		lookup.OnException(new App42Exception("{\"httpErrorCode\":\"401\",\"appErrorCode\":\"1401\"}"));
		Assert.Equal(3100, M.Total_Coins);
	}

	// A new Facebook player: the Facebook score becomes the runs of the saved document.
	[Fact]
	public void G6_Facebook_NewPlayer_FromFacebookScore()
	{
		FacebookDataReciever reciever = FacebookLogin("fb100", "Asha", 1234);
		Assert.True(game.RunUntil(() => FaceBookLoginmanager.FacebookUsername == "Asha"));
		Assert.Equal("asha@fb.example", PlayerPrefs.GetString("fbemailId"));
		reciever.LoginSuccess();
		Assert.True(game.RunUntil(() => Player("fb100") != null && !GameManager.issavedata));
		// The Facebook score 1234 is stored as the string runs of the new document.
		Assert.Equal("1234", Field("fb100", "runs"));
		Assert.Equal("2000", Field("fb100", "coins"));
		Assert.Equal("facebookUser", Field("fb100", "typeOfLogin"));
		Assert.Equal("Asha", Field("fb100", "Usename"));
		Assert.Equal(1234, M.Total_Runs);
		// The Facebook id is remembered in PlayerPrefs as the previous login.
		Assert.Equal("fb100", PlayerPrefs.GetString("PrevLoginFbID"));
	}

	// A returning Facebook player with another account: the score, the server document and the reward data (under
	// the Facebook id, also after a new start that left the e-mail id in use) are fetched again.
	[Fact]
	public void G6_Facebook_ReturningPlayerWithAnotherId_LoadsKnownPlayer()
	{
		FacebookDataReciever first = FacebookLogin("fb100", "Asha", 10);
		Assert.True(game.RunUntil(() => FB.IsLoggedIn && FaceBookLoginmanager.FacebookUsername == "Asha"));
		first.LoginSuccess();
		Assert.True(game.RunUntil(() => Player("fb100") != null && !GameManager.issavedata));

		// The second account's document and reward data are already on the server, with 450 runs
		// and 3100 coins.
		AddPlayer("fb200", "Bala", 450, 3100, "facebookUser");
		App42StandIn.AddDocument(DB, REWARDS, "{\"id\":\"fb200\",\"userName\":\"Bala\",\"rewardRun\":\"63\",\"typeOfLogin\":\"facebookUser\"}");
		// This reward document under the e-mail id holds 146, so the 63 awaited below shows the
		// rewards were read under the Facebook id.
		App42StandIn.AddDocument(DB, REWARDS, "{\"id\":\"asha@mail.example\",\"userName\":\"Asha\",\"rewardRun\":\"146\"}");
		ConstantUserLogin.Uniqueid = "asha@mail.example";
		M.isLoginAsFacebookUser = false;   // a new start: only PlayerPrefs remember the Facebook login
		FacebookLogin("fb200", "Bala", 450);
		// The wait covers the coins from the player document, the score from Facebook and the
		// reward runs.
		Assert.True(game.RunUntil(() => M.Total_Coins == 3100 && FacebookDataReciever.scoreFb == "450"
			&& PlayerPrefs.GetInt("Weekly_Tournament_TotalRuns") == 63));
		Assert.Equal(450, M.Total_Runs);
		Assert.Equal("fb200", PlayerPrefs.GetString("PrevLoginFbID"));
		// After this login the unique id has become the Facebook id.
		Assert.Equal("fb200", ConstantUserLogin.Uniqueid);

		// An account new to the server: its Facebook score becomes its runs.
		FacebookLogin("fb300", "Chitra", 777);
		// fb300 has no document yet, so its score of 777 becomes the runs of a newly inserted one.
		Assert.True(game.RunUntil(() => Player("fb300") != null && !GameManager.issavedata));
		Assert.Equal("777", Field("fb300", "runs"));
	}

	// A plain login posts nothing; a login made to post posts the game's message.
	[Fact]
	public void G6_Facebook_PostsOnlyWhenAsked()
	{
		// The message set here is what the posting login below is expected to post.
		M.faceBookPostMsg = "I scored 50";
		FacebookLogin("fb100", "Asha", 10);
		Assert.True(game.RunUntil(() => FaceBookLoginmanager.FacebookUsername == "Asha"));
		// The plain login has posted nothing.
		Assert.Empty(Facebook.StandIn.Posts);
		// A manager made with true logs in and posts.
		new FaceBookLoginmanager(true).Login();
		Assert.True(game.RunUntil(() => Facebook.StandIn.Posts.Count == 1));
	}

	[Theory]
	[InlineData(true)]    // the player cancels
	[InlineData(false)]   // no Facebook account: an error
	public void G6_Facebook_LoginFails_StopsConnecting(bool cancel)
	{
		// One case cancels a login for a known user; the other has no Facebook user at all.
		if (cancel) {
			Facebook.StandIn.SetUser("fb100", "Asha", null);
			Facebook.StandIn.CancelNextLogin();
		} else
			Facebook.StandIn.SetUser(null, null, null);
		GameManager.isTryToConnectServer = true;
		new FaceBookLoginmanager(new FacebookDataReciever()).Login();
		Assert.True(game.RunUntil(() => !GameManager.isTryToConnectServer));
		Assert.False(FB.IsLoggedIn);
		// After a failed login the Facebook score reads "0".
		Assert.Equal("0", FacebookDataReciever.scoreFb);
	}

	[Fact]
	public void G6_Facebook_LeaderBoardOfTheApp()
	{
		FacebookDataReciever reciever = FacebookLogin("fb100", "Asha", 300);
		Facebook.StandIn.SetScore("fb300", "Chitra", 900);
		Facebook.StandIn.SetScore("fb400", "Dev", 20);
		Assert.True(game.RunUntil(() => FB.IsLoggedIn));
		reciever.GetLeaderBoard(FacebookDataReciever.FB_APP_ID);
		// The scores come back highest first, 900, 300 and 20, with the names and ids below in the
		// same order.
		Assert.True(game.RunUntil(() => FacebookDataReciever.userListScores != null && FacebookDataReciever.userListScores.SequenceEqual(new long[] { 900, 300, 20 })));
		Assert.Equal(new[] { "Chitra", "Asha", "Dev" }, FacebookDataReciever.userListNames);
		Assert.Equal(new[] { "fb300", "fb100", "fb400" }, FacebookDataReciever.userId);
		// One avatar entry for each of the three players.
		Assert.Equal(3, FacebookDataReciever.userListAvatars.Count);
	}

	[Fact]
	public void G6_MySocialCallback_SavesNewPlayer()
	{
		Facebook.StandIn.SetUser("fb500", "Esha", null);
		FB.Login("email", null);
		Engine.RunFrames(2);
		M.isLoginAsFacebookUser = true;
		// This Social is App42's, through the alias at the top, and not UnityEngine.Social.
		new MySocialCallback(GameManager.sp, null, DB, PLAYERS).OnSuccess(new Social("Esha"));
		Assert.True(game.RunUntil(() => Player("fb500") != null && !GameManager.issavedata));
		Assert.Equal("Esha", Field("fb500", "Usename"));
		// The test expects runs of "20000" for a player saved through this callback.
		Assert.Equal("20000", Field("fb500", "runs"));
	}

	[Fact]
	public void G7_LeaderBoards_TopTenBySortRuns_FacebookBoardResortedByRuns()
	{
		// Eleven players, p1 to p11, with runs of 100 to 1100; the even-numbered ones are Facebook
		// players.
		for (int i = 1; i <= 11; i++)
			AddPlayer("p" + i, "P" + i, i * 100, login: i % 2 == 0 ? "facebookUser" : "customUser");
		// Its sort key of 650 ranks it between p7 (700) and p6 (600), though its runs are 5000.
		AddPlayer("stale", "Stale", 5000, sortRuns: 650);   // runs changed since its sort key was written

		new LeaderBoardManager(LeaderBoardManager.TypeOfLeaderBoard.CustomleadearBoard);
		LeaderBoardManager.myCurrentLeaderBoard(GameManager.sp, DB, PLAYERS);
		Assert.True(game.RunUntil(() => LeaderBoardManager.playerdatalist.Count == 10));
		// The custom board keeps the ten highest sort keys of both login types: 1100 down to 700,
		// then 650, then 600 down to 300, so p2 and p1 drop out.
		Assert.Equal(new[] { "p11", "p10", "p9", "p8", "p7", "stale", "p6", "p5", "p4", "p3" }, LeaderBoardManager.playerdatalist.Select(p => p.id));

		AdServer proxy = new AdServer(0).Start();
		try {
			WebRequest.DefaultWebProxy = new WebProxy(proxy.ProxyUrl);
			new LeaderBoardManager(LeaderBoardManager.TypeOfLeaderBoard.fbLeaderBoard);
			LeaderBoardManager.myCurrentLeaderBoard(GameManager.sp, DB, PLAYERS);
			Assert.True(game.RunUntil(() => LeaderBoardManager.playerdatalist.Count == 10));
			// The same ten players, sorted again by runs, so "stale" with 5000 comes first.
			Assert.Equal(new[] { "stale", "p11", "p10", "p9", "p8", "p7", "p6", "p5", "p4", "p3" }, LeaderBoardManager.playerdatalist.Select(p => p.id));
			// The picture requests (a real host name, through the proxy) sometimes take seconds of real time to
			// reach it: up to 8 s was seen after the Torlara tests, all of them held and released together.
			Assert.True(game.RunUntil(() => proxy.Requests.Any(r => r.Contains("graph.facebook.com")), 30));
		} finally {
			// The proxy is stopped even when an assertion fails.
			proxy.Stop();
		}
	}

	// A runs value that is not a number sorts as 0 runs (the sort by runs is G7's).
	[Fact]
	public void LeaderBoard_SortByRuns()
	{
		// "d" has no runs value, which sorts as 0.
		LeaderBoardManager.playerdatalist = new List<PlayerDatabase> {
			new PlayerDatabase { id = "a", runs = "900" }, new PlayerDatabase { id = "b", runs = "1000" }, new PlayerDatabase { id = "d", runs = null } };
		LeaderBoardManager.GetSortedLeaderBoard();
		// Sorted by runs: b (1000), a (900), then d (0).
		Assert.Equal(new[] { "b", "a", "d" }, LeaderBoardManager.playerdatalist.Select(p => p.id));
	}
}
