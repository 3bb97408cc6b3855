/*
 * Callback for buddy calls that keeps a text form of the reply for getResult: a single buddy, the
 * first buddy of a list, or the exception text.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.buddy;
using SimpleJSON;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
public class BuddyResponse : App42CallBack
{
	string result=string.Empty;
	public BuddyResponse()
	{
			
	}
	public void OnSuccess(object buddy){
			
		// This is set before the type check, so the raw reply text remains if the branch below
		// throws.
		result=buddy.ToString();
		try{
			if(buddy is Buddy){
				result=buddy.ToString();
				
			}else{
				// Any non-Buddy reply is read as a list of buddies, and only its first entry is
				// kept.
				IList<Buddy> bud=(IList<Buddy>)buddy;
				result=bud[0].ToString();
			}
		}catch(com.shephertz.app42.paas.sdk.csharp.App42Exception e){
			result=e.ToString();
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
