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

	// While pressed, the length cursor goes to the touched point of the pitch (the ground, y = 0).
	public void UpdateTap()
	{
		if(!Input.GetMouseButton(0))
			return;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float distance;
		if(new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance))
		{
			BallCursor.SharedInstance.transform.position = ray.GetPoint(distance);
			BallCursor.SharedInstance.isPlaced = true;
		}
	}
}
