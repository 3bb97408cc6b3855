using UnityEngine;

/// <summary>
/// The product being bought and the coins it gave.
/// </summary>
public class InAppIntegration : MonoBehaviour
{
	private static InAppIntegration _instance = null;
	public static InAppIntegration SharedInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(InAppIntegration)) as InAppIntegration;
			}
			return _instance;
		}
	}

	public string currentProductID;
	public int totalcoinsEarned;
}
