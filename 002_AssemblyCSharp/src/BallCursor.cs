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

	// Set by a press on the pitch (TapControl), which moves the cursor there.
	public bool isPlaced;

	// Letting go of the cursor confirms the length, as the editor's click does.
	public void BallCursorUpdate()
	{
		if(!isPlaced || Input.GetMouseButton(0))
			return;
		isPlaced = false;
		BallIndicatorScript.SharedInstance.ballLenghtType = BallIndicatorScript.SharedInstance.GetBallLengthType();
		InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.SET_BOWLING_SPEED);
	}
}
