/*
 * Callback for email calls that keeps the text of an Email reply or of an exception for getResult.
 * Any other success reply leaves the previous result, which starts empty.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.email;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;
using System;

namespace AssemblyCSharp
{
public class EmailResponse : App42CallBack
{
	string result=string.Empty;
	public EmailResponse()
	{
			
	}
	public void OnSuccess(object email){
			
		if(email is Email)
		{
			Email eml=(Email)email;
			result=eml.ToString();
			for(int i=0;i<eml.GetConfigList().Count;i++){				
			}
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
