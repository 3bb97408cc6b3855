/*
 * Asks a server-side custom code routine for the current time and turns the reply into countdown
 * fields. CallTime sends the request, and CustomCallBacknew.OnSuccess reads the weekday from the
 * reply's time text. It then writes the static day, typeofRemainingtime and timestatus fields,
 * plus GameManager label positions. Monday to Saturday give a whole-day count, while Sunday uses a
 * time string from the reply's rem field.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using SimpleJSON;
using System.Collections.Generic;
using AssemblyCSharp;
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.customcode;


public class CallCustomCode : MonoBehaviour {
	ServiceAPI sp;
	public static CallCustomCode  customCode;
	JSONClass jsonBody;
	private static string name="CustomTime";
	
	public static string day=string.Empty;
	public static string typeofRemainingtime=string.Empty;
	public static string timestatus=string.Empty;
	
	
	/// <summary>
	/// Only the first instance becomes customCode; later ones leave it unchanged.
	/// </summary>
	void Awake()
	{
		if(customCode==null)
		{
			customCode=this;
		}
	}
	public class CustomCallBacknew : App42CallBack {
		static Dictionary<string, int> fl;

		public void OnSuccess(object response) {
			JObject jObject = (JObject)response;

			string time=jObject["time"].ToString();
			string[] blocks=time.Split(' ');
			
			// Quotes are trimmed because the value's string form may wrap it in them; e.g. "Tue
			// 10:05" gives TUE, so day becomes 6. A value matching no case changes no field.
			string value=blocks[0].ToUpper().Trim(new Char[]{'\"'});
			switch(value)
			{
			case "MON":
				day="7";
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "TUE":
				day="6";	
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "WED":
				day="5";
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "THU":
				day="4";
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "FRI":
				day="3";
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "SAT":
				day="2";
				typeofRemainingtime="Days";
				SetForDays();
				timestatus="Left";
				break;
			case "SUN":
				timestatus="Remaining";
				Hashtable json = MiniJSON.jsonDecode (response.ToString ()) as Hashtable;
				typeofRemainingtime="Time";
				GameManager.SharedInstance.dayindicatorx=492.5f;
				GameManager.SharedInstance.dayindicatory=21.52f;
				GameManager.SharedInstance.timestatusPosX=690.22f;
				GameManager.SharedInstance.timestatusPosY=33.4f;

				day=json["rem"] as string;
				// Example: a rem of 05:30 gives hours 5, which is at most 6, so the
				// end-of-tournament flag is set; text that does not parse counts as 0 and sets it
				// too.
				string[] splitArray = day.Split(':');
				string hours = splitArray[0];

				int _hours=0;
				try{
					_hours=int.TryParse(hours, out _hours) ?_hours :0;
					if(_hours <= 6){
						GameManager.SharedInstance.isendweeklytournament=true;

					}
				} catch (Exception) {

				}
				break;
			}
			
		}

		/// <summary>
		/// Label positions shared by all weekday cases; the Sunday case sets its own.
		/// </summary>
		void SetForDays(){
			GameManager.SharedInstance.dayindicatorx=499.41f;
			GameManager.SharedInstance.dayindicatory=4.53f;
			GameManager.SharedInstance.timestatusPosX=783.6f;
			GameManager.SharedInstance.timestatusPosY=40.85f;
		}
		

		public void OnException(System.Exception e)
		{
			App42Log.Console("get exception :  >>>>>>>>>>>>"+e);
		}

	}
	public void CallTime(){
		// The routine name sent is Custom, replacing the CustomTime initial value; GameManager.sp
		// is used, not the sp field.
		name="Custom";
		CustomCodeService cservice = GameManager.sp.BuildCustomCodeService();
		jsonBody = new JSONClass();
		jsonBody.Add("Company", (JObject)"Shephertz");
		jsonBody.Add("name", (JObject)"torberen");
		try {
			// Exceptions while sending go to the callback's OnException, like the errors sent to
			// it, and are logged.
			cservice.RunJavaCode(name, jsonBody, new CustomCallBacknew());
		} catch (Exception e) {
			new CustomCallBacknew().OnException(e);
		}
	}
}
