// Stand-in for the App42 service (the game's server) client API: the core types, answering from memory.
using com.shephertz.app42.paas.sdk.csharp.customcode;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(System.Exception e);
	}

	public class App42Exception : System.Exception
	{
		// The message is the service's error JSON, e.g. {"httpErrorCode":"404","appErrorCode":"2601",...}.
		public App42Exception(string message) : base(message) { }
	}

	public class App42Response
	{
		internal int totalRecords;

		public int GetTotalRecords() { return totalRecords; }

		public override string ToString()
		{
			return "{\"app42\":{\"response\":{\"success\":true,\"totalRecords\":" + totalRecords + "}}}";
		}
	}

	public static class App42Log
	{
		static bool debug;

		public static void SetDebug(bool on) { debug = on; }

		public static void Console(string message)
		{
			if (debug)
				UnityEngine.Debug.Log("App42 " + message);
		}
	}

	public class ServiceAPI
	{
		public ServiceAPI(string apiKey, string secretKey) { }

		// A new service each call: meta headers belong to the instance.
		public StorageService BuildStorageService() { return new StorageService(); }
		public UserService BuildUserService() { return new UserService(); }
		public UploadService BuildUploadService() { return new UploadService(); }
		public CustomCodeService BuildCustomCodeService() { return new CustomCodeService(); }
	}

	// The game derives its classes from this one: no instance members, only these statics.
	public class App42API
	{
		static string loggedInUser;

		public static void Initialize(string apiKey, string secretKey) { }

		public static void SetLoggedInUser(string userName) { loggedInUser = userName; }

		public static string GetLoggedInUser() { return loggedInUser; }

		public static PushNotificationService BuildPushNotificationService() { return new PushNotificationService(); }
	}
}
