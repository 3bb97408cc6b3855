/*
 * Registers the Android device with the App42 push service and turns incoming push text into
 * reward values. Start keeps the object alive across scenes, sets up App42 with the user from
 * ConstantsForPush, then registers and asks the native service for its last message. The native
 * side is handed the method name StoreDeviceId, which stores the device token under the logged-in
 * user. Success parses a message into a reward type and a coin amount, kept in static fields that
 * other code reads.
 */
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;

public class PushController : MonoBehaviour {
	public const string UnityRegistrationMethod="StoreDeviceId";
	private AndroidJavaObject pushService;
	string message="No Message yet";
	string userName=string.Empty;
	string myMsg="Hi I am using Push App42";

	public string app42Response=string.Empty;
	string pushmessage=string.Empty;

	AndroidJavaObject playerActivityContext;
	public static Color mycolor;


	private enum RewardType{None=0,Daily,Consecutive,Occasional,RewardTOEARN}
	public static Dictionary<string,string> PushMessageList=new Dictionary<string,string> ();

	public static int DailyRewardCoins;
	public static int ConsecutiveRewardCoins;
	public static int OccasionalRewardCoins;

	public static PushController _pushcontrollerinstance;

    
	/// <summary>
	/// Maps lookup keys to the keywords Success searches for. Success reads all four keys, so
	/// removing one makes it throw KeyNotFoundException.
	/// </summary>
	static PushController()
	{
		PushMessageList=new Dictionary<string, string>();
		PushMessageList.Add("DailyReward","Daily");
		PushMessageList.Add("ConsecutiveReward","Consecutive");
		PushMessageList.Add("OccasionalReward","Occasional"); 
		PushMessageList.Add("EarnReward","Earn"); 
	}
	/// <summary>
	/// Only the first instance is kept in the static field; later instances leave it unchanged.
	/// </summary>
	void Awake() {
		if (PushController._pushcontrollerinstance == null)
		{
			PushController._pushcontrollerinstance = this;
		}
	}
	
	public void sendPushToUser(string  userName, string msg) {
		App42API.BuildPushNotificationService().SendPushMessageToUser(userName,msg,new Callback());
	}

	public void sendPushToAll(string msg) {

		try{
			App42API.BuildPushNotificationService().SendPushMessageToAll(msg, new Callback());
		}catch(Exception e)
		{
			Debug.Log(e);
		}
	}
	void Start () {
		// The object persists across scene loads and takes the fixed name PushObject.
		DontDestroyOnLoad(transform.gameObject);
		gameObject.name="PushObject";
		GameObject DestroyableObject=GameObject.Find("PushObject");
		App42API.Initialize("YOUR_APP42_API_KEY",
		                    "YOUR_APP42_SECRET_KEY");
		// The user must be set before registration, because StoreDeviceId stores the token under
		// GetLoggedInUser.
		App42API.SetLoggedInUser(ConstantsForPush.UserId);
		RegisterForPush();
		getLastMessage();
	}

	/// <summary>
	/// Fetches the current Unity activity and gets the App42PushService instance for it. It then
	/// sets the project number and registers with the three parameters; any exception is swallowed.
	/// </summary>
	public void RegisterForPush()
	{
		try{
			object[] strParam = new object[] {"YOUR_GCM_PROJECT_NUMBER"};
			object[] registerationParams=new object[]{"Success","Cricket Unlimited",UnityRegistrationMethod
			};
			using(var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");
					using (AndroidJavaClass pushServiceClass = new AndroidJavaClass("com.shephertz.app42.android.pushservice.App42PushService")) 
				{
					if(pushServiceClass != null)
					{
						pushService = pushServiceClass.CallStatic<AndroidJavaObject>("instance",playerActivityContext);
						pushService.Call("setProjectNo",strParam);	
						pushService.Call ("registerForNotification",registerationParams);
					}
				}
			}
		}catch(Exception e){}
	}

	/// <summary>
	/// Repeats the lookup from RegisterForPush and then asks the native service for its last
	/// message; errors are swallowed the same way.
	/// </summary>
	public void getLastMessage()
	{
		try{
			object[] strParam = new object[] {"YOUR_GCM_PROJECT_NUMBER"};
			object[] registerationParams=new object[]{"Success","Cricket Unlimited",UnityRegistrationMethod
			};
			using(var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");
				using (AndroidJavaClass pushServiceClass = new AndroidJavaClass("com.shephertz.app42.android.pushservice.App42PushService")) 
				{
					if(pushServiceClass != null)
					{
						pushService = pushServiceClass.CallStatic<AndroidJavaObject>("instance",playerActivityContext);
						pushService.Call("getLastMessage");	
					}
				}
			}
		}catch(Exception e){}
	}

	public void StoreDeviceId(string deviceId){
		App42API.BuildPushNotificationService().StoreDeviceToken(App42API.GetLoggedInUser(),deviceId,"Android",new Callback());
	}
	/// <summary>
	/// Splits the message on spaces and asterisks, and the first word equal to one of the four
	/// keywords, ignoring case, picks the reward type. The second loop takes the first word that
	/// parses as an int, wherever it stands, and stores it by type. For example "Daily*reward*50"
	/// sets DailyRewardCoins to 50. With no keyword the number is found but not stored, and a null
	/// message changes nothing.
	/// </summary>
	public  void Success (string msg)
	{
		if (msg != null) {
			string [] mes = msg.Split(new char[]{' ','*'});
			RewardType rewaedType=RewardType.None;
			foreach(string s in mes)
			{
				string word=s.ToUpper();
				if(word==PushMessageList["DailyReward"].ToUpper())
				{
					rewaedType=RewardType.Daily;
					break;
				}
				else if(word==PushMessageList["ConsecutiveReward"].ToUpper()) {
				{
					rewaedType=RewardType.Consecutive;
					break;
				}}
				else if(word==PushMessageList["OccasionalReward"].ToUpper()) {
				{
					rewaedType=RewardType.Occasional;
					break;
				}
				}
				else if(word==PushMessageList["EarnReward"].ToUpper()) {
				{
					rewaedType=RewardType.RewardTOEARN;
					break;
				}
				}
				else
					rewaedType=RewardType.None;
			}
			foreach(string coins in mes)
			{
				int result;
				if(int.TryParse(coins,out result))
				{
					switch(rewaedType)
					{
					case RewardType.Daily:
						DailyRewardCoins=result;
							break;
					case RewardType.Consecutive:
						ConsecutiveRewardCoins=result;
							break;
					case RewardType.Occasional:
						OccasionalRewardCoins=result;
							break;
					// An earn reward also deletes the RewardManagement collection and resets the
					// weekly tournament runs to 0 before storing the amount.
					case RewardType.RewardTOEARN:
						SaveData saveData=new SaveData(GameManager.sp,GameManager.DATABASE,"RewardManagement");
						saveData.DeleteCollection();
						PlayerPrefs.SetInt("Weekly_Tournament_TotalRuns",0);						
						PlayerPrefs.SetInt("ToEarnRewardMoney",result);

						break;
					}
					break;
				}
			}

			message = msg;
			app42Response = string.Empty;
			
		}
	}
	
}
