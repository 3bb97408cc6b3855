/*
 * Callback for push notification calls that keeps the string form of the success reply or of the
 * exception, whichever arrived last, for getResult.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;

namespace AssemblyCSharp
{
public class PushNotificationResponse:App42CallBack
{
	string result=string.Empty;
	public PushNotificationResponse()
	{
			
	}
	public void OnSuccess(object response){
	result=response.ToString();	
		if(response is PushNotification){
			PushNotification notification=(PushNotification)response;
			}
	}
	public void OnException(Exception e){
		result=e.ToString();
	}
	public string getResult(){
		return result;
	}
}
}
