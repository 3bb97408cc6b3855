using UnityEngine;

// A tap on the pitch (not on the HUD) while the player bowls.
public class TapControl : MonoBehaviour {

	private static TapControl _instance = null;
	public static TapControl SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(TapControl)) as TapControl;
			}
			return _instance;
		}
	}

	public void UpdateTap()
	{
	}
}
