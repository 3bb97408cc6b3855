using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;	
using com.shephertz.app42.paas.sdk.csharp.user;
using AssemblyCSharp;

public class UpdateUserProfile:App42API {
	ServiceAPI sp;
	public static User _user;
	
	/// <summary>
	/// newsp is not used; GameManager.sp is. If GameManager.sp is null, no save is sent. The user
	/// is kept statically for a resend.
	/// </summary>
	public UpdateUserProfile(ServiceAPI newsp,User user)
	{_user=user;
		sp=GameManager.sp;
		if (sp == null)
			return;
		UserService service = sp.BuildUserService();
		User.Profile profile = new User.Profile(user);
		profile.firstName = ConstantUserLogin.userName;
		service.CreateOrUpdateProfile(user, new UserUpdatedResponse());
	}
	
	
	public class UserUpdatedResponse : App42CallBack {
		string result = string.Empty;
		public void OnSuccess(object user){
			try {
				if(user is User)
				{	
					// Only a single User result marks the login successful and records timesPlay.
					PlayerPrefs.SetString("timesPlay","once");
					UserResponse.isSuccesfulLogin=true;
					User userObj = (User)user;
					result = userObj.ToString();
					User.Profile profile = userObj.GetProfile();
					if (profile != null) {
					}
				}
				else
				{
					// Any other result is cast to a list of users, and the first entry's text is
					// kept.
					IList<User> userObjs = (IList<User>)user;
					result = userObjs[0].ToString();
				}
			}
			catch (App42Exception ex) {
				result = ex.ToString();
				
				UserService service = GameManager.sp.BuildUserService();
				service.CreateOrUpdateProfile(_user, new UserUpdatedResponse());
			}			
		}
		/// <summary>
		/// A failure ends the attempt to connect; the save is not resent.
		/// </summary>
		public void OnException(System.Exception e)
		{
			result="Error Occur"+e.Message;
			GameManager.isTryToConnectServer = false;
		}
		public string getResult(){
			return result;
		}
	}
}
