/*
 * Builds one CustomCode with a shared CustomCodeResponse on the first call and returns it. Later
 * calls run the custom code again on that same instance.
 */
using UnityEngine;



public class CustomClassManager {
	public static CustomCode _instance;
	public static CustomCodeResponse _customServerCodeResponse;

	public static CustomCodeResponse customServerCodeResponse {
		get { return _customServerCodeResponse; }
	}
	
	public static CustomCode GetCustomCodeInstance()
	{
		object syncRoot = new object();
		if(_instance == null)
		{
			lock(syncRoot)
			{
				if(_instance == null) {
					_customServerCodeResponse = new CustomCodeResponse();
					_instance = new CustomCode (GameManager.sp, "CricketServerTimeUpdated", _customServerCodeResponse);
				}
			}
		}else {
			// Only repeat calls reach this line, so the first call returns the new instance
			// without calling RunCustomJavaCode here.
			_instance.RunCustomJavaCode();
		}
		return _instance;
	}
}
