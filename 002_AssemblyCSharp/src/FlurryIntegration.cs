/*
 * Only writes each event name to the Unity console; callers reach the component through
 * SharedInstance, which searches the scene while none is cached.
 */
using UnityEngine;

/// <summary>
/// Analytics events, logged by name.
/// </summary>
public class FlurryIntegration : MonoBehaviour
{
	private static FlurryIntegration _instance = null;
	public static FlurryIntegration SharedInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(FlurryIntegration)) as FlurryIntegration;
			}
			return _instance;
		}
	}

	public void LogEventsFlurry(string eventName)
	{
		Debug.Log("Flurry event: " + eventName);
	}
}
