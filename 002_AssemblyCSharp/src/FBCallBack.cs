/*
 * App42 callback: success casts the response to Social and discards it; exceptions are ignored.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.social;

public class FBCallBack :App42CallBack
{

	public void OnSuccess(object response)
	{
		Social fbResponse = (Social)response;
	}
	
	public void OnException (Exception e)
	{	
	}
}
