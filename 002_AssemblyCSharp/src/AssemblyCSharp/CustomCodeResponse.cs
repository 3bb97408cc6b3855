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
			
		// A successful response never sets result; only OnException changes it.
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
