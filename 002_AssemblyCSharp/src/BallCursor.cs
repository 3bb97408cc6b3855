using UnityEngine;

// The length cursor (tag "Ball_Cursor") that the player moves on the pitch while bowling.
public class BallCursor : MonoBehaviour {

	private static BallCursor _instance = null;
	public static BallCursor SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(BallCursor)) as BallCursor;
			}
			return _instance;
		}
	}

	public void BallCursorUpdate()
	{
	}
}
