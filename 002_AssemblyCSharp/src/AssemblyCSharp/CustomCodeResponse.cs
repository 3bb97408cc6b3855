/*
 * Callback for custom code calls that keeps the reply or exception text for getResult. A
 * SimpleJSON object reply also has its name field and its full text logged.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using SimpleJSON;
using System;

namespace AssemblyCSharp
{
public class CustomCodeResponse : App42CallBack
{
	string result=string.Empty;
	public CustomCodeResponse()
	{
			
	}
	public void OnSuccess(object response){
			
		// Holds the response's string form, as OnException holds the error's.
		result=response.ToString();
		if(response is SimpleJSON.JObject)
		{
			JObject obj=(JObject)response;
			App42Log.Console("objectName is : "+(string)obj["name"]);
			App42Log.Console("Success : "+response);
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
