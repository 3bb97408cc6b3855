/*
 * App42 callback that casts a success response to App42Response and otherwise does nothing.
 */
using com.shephertz.app42.paas.sdk.csharp;

public class UnityFbCallBack : App42CallBack
{
	public UnityFbCallBack()
	{
	}

	public void OnSuccess(object response)
	{
		App42Response appResponse = (App42Response)response;
	}

	public void OnException(System.Exception e)
	{
	}
}
