/*
 * Wraps one named custom code call: the constructor builds the service and a body holding one name
 * field, then sends the call at once. RunCustomJavaCode can resend it; a throw while sending is
 * stored as its message on the response object instead of propagating.
 */
using System;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.customcode;


public class CustomCode
{
	CustomCodeService customCodeService;
	private string _CustomCodeName;
	private JSONClass _jsonBody;
	
	CustomCodeResponse _customCodeResponse;
	

	public CustomCode(ServiceAPI sp, string CustomCodeName,CustomCodeResponse customCodeResponse)
	{
		_customCodeResponse=customCodeResponse;
		_CustomCodeName=CustomCodeName;
		customCodeService= sp.BuildCustomCodeService();
		_jsonBody = new JSONClass();
		_jsonBody.Add("name", (JObject)"torberen");
		RunCustomJavaCode();
	}
	public void RunCustomJavaCode()
	{
		try {
			customCodeService.RunJavaCode(_CustomCodeName, _jsonBody, _customCodeResponse);
		}
		
		catch (Exception ex) {
			_customCodeResponse.exceptionOccur=ex.Message;
		}
	}
}
