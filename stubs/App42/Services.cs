// Stand-in for the App42 service's custom code, push, social, email and buddy API, answering from memory and the clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp.StandIn;

namespace com.shephertz.app42.paas.sdk.csharp.customcode
{
	public class CustomCodeService
	{
		internal CustomCodeService() { }

		// The deployed scripts: "CricketServerTimeUpdated" {"Date":"yyyy-MM-dd","Time":"H_M_S"} and
		// "Custom" {"time":"Sun 12 Apr 2015 18:30:05","rem":"HH:MM"} (rem: time left in the day).
		public void RunJavaCode(string name, JSONClass jsonBody, App42CallBack callBack)
		{
			// This stub runs no deployed code: it builds the answer for the two names above from
			// App42StandIn.Clock and fails any other name. App42 runs the named custom code
			// deployed on its server.
			DateTime now = App42StandIn.Clock();
			var answer = new JSONClass();
			if (name == "CricketServerTimeUpdated") {
				answer.Add("Date", now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				answer.Add("Time", now.Hour + "_" + now.Minute + "_" + now.Second);
			} else if (name == "Custom") {
				TimeSpan left = now.Date.AddDays(1) - now;
				answer.Add("time", now.ToString("ddd dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture));
				answer.Add("rem", ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00"));
			} else {
				App42StandIn.Fail(callBack, App42StandIn.BadRequest, 400, "Custom code '" + name + "' is not deployed.");
				return;
			}
			App42StandIn.Succeed(callBack, (JObject)answer);
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.pushNotification
{
	public class PushNotification
	{
		internal string userName, message, deviceToken, deviceType;

		// The message itself when there is one.
		public override string ToString()
		{
			return message ?? JsonMapper.ToJson(new Dictionary<string, string> {
				{ "userName", userName }, { "deviceToken", deviceToken }, { "type", deviceType }
			});
		}
	}

	public class PushNotificationService
	{
		internal PushNotificationService() { }

		public void StoreDeviceToken(string userName, string deviceToken, string deviceType, App42CallBack callBack)
		{
			if (userName == null || deviceToken == null) {
				App42StandIn.Fail(callBack, App42StandIn.BadRequest, 400, "User Name and Device Token are required.");
				return;
			}
			lock (App42StandIn.Gate)
				App42StandIn.Tokens[userName] = deviceToken;
			App42StandIn.Succeed(callBack, new PushNotification { userName = userName, deviceToken = deviceToken, deviceType = deviceType });
		}

		public void SendPushMessageToUser(string userName, string message, App42CallBack callBack)
		{
			lock (App42StandIn.Gate) {
				if (userName == null || !App42StandIn.Tokens.ContainsKey(userName)) {
					App42StandIn.Fail(callBack, App42StandIn.NoDevice, 404, "No device registered for user '" + userName + "'.");
					return;
				}
				// This stub only records the message in the pushes list. App42 sends the message
				// on to the device registered for the user.
				App42StandIn.Pushed(userName, message);
			}
			App42StandIn.Succeed(callBack, new PushNotification { userName = userName, message = message });
		}

		public void SendPushMessageToAll(string message, App42CallBack callBack)
		{
			lock (App42StandIn.Gate)
				App42StandIn.Pushed(null, message);
			App42StandIn.Succeed(callBack, new PushNotification { message = message });
		}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social
{
	public class Social
	{
		readonly string userName;

		public Social(string userName) { this.userName = userName; }

		public string GetUserName() { return userName; }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.email
{
	public class Email
	{
		readonly List<string> configList = new List<string>();

		internal Email() { }

		public IList<string> GetConfigList() { return configList; }
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.buddy
{
	public class Buddy
	{
		internal Buddy() { }
	}
}
