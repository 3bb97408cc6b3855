// Stand-in for the App42 service's user API: accounts and profiles kept in memory.
using System.Collections.Generic;
using LitJson;
using com.shephertz.app42.paas.sdk.csharp.StandIn;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
	public class User
	{
		internal string userName, email;
		internal Profile profile;

		internal User(StoredUser stored)
		{
			userName = stored.Name;
			email = stored.Email;
			if (stored.FirstName != null)   // a user made without a profile has none until one is saved
				new Profile(this).firstName = stored.FirstName;
		}

		public Profile GetProfile() { return profile; }

		public string GetEmail() { return email; }

		public override string ToString()
		{
			return JsonMapper.ToJson(new Dictionary<string, string> {
				{ "userName", userName }, { "email", email }, { "firstName", profile == null ? null : profile.firstName }
			});
		}

		public class Profile
		{
			public string firstName;

			// The profile belongs to the user it is made for.
			public Profile(User user) { user.profile = this; }

			public string GetFirstName() { return firstName; }
		}
	}

	public class UserService
	{
		internal UserService() { }

		public void CreateUser(string uName, string pwd, string emailAddress, App42CallBack callBack)
		{
			StoredUser stored = null;
			lock (App42StandIn.Gate)
				if (uName != null && !App42StandIn.Users.ContainsKey(uName))
					App42StandIn.Users[uName] = stored = new StoredUser { Name = uName, Password = pwd, Email = emailAddress };
			if (uName == null)
				App42StandIn.Fail(callBack, App42StandIn.BadRequest, 400, "User Name is required.");
			else if (stored == null)
				App42StandIn.Fail(callBack, App42StandIn.UserExists, 400, "The request parameters are invalid. Username '" + uName + "' already exists.");
			else
				Answer(stored, callBack);
		}

		public void Authenticate(string uName, string pwd, App42CallBack callBack)
		{
			StoredUser stored = Stored(uName, callBack);
			if (stored == null)
				return;
			if (stored.Password != pwd)
				App42StandIn.Fail(callBack, App42StandIn.BadPassword, 404, "UserName/Password did not match. Authentication Failed.");
			else
				Answer(stored, callBack);
		}

		public void GetUser(string userName, App42CallBack callBack)
		{
			StoredUser stored = Stored(userName, callBack);
			if (stored != null)
				Answer(stored, callBack);
		}

		public void CreateOrUpdateProfile(User user, App42CallBack callBack)
		{
			StoredUser stored = Stored(user == null ? null : user.userName, callBack);
			if (stored == null)
				return;
			lock (App42StandIn.Gate)
				if (user.profile != null)
					stored.FirstName = user.profile.firstName;
			Answer(stored, callBack);
		}

		static StoredUser Stored(string userName, App42CallBack callBack)
		{
			lock (App42StandIn.Gate)
				if (userName != null && App42StandIn.Users.ContainsKey(userName))
					return App42StandIn.Users[userName];
			App42StandIn.Fail(callBack, App42StandIn.NoUser, 404, "User by the name '" + userName + "' does not exist.");
			return null;
		}

		// A copy: changing it changes the server only through a later call.
		static void Answer(StoredUser stored, App42CallBack callBack)
		{
			User user;
			lock (App42StandIn.Gate)
				user = new User(stored);
			App42StandIn.Succeed(callBack, user);
		}
	}
}
