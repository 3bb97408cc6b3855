/*
 * Gives scene-wide access to the current bowler's figures and bowling type, finding the component
 * on first use.
 */
using UnityEngine;

public class BowlerScript : MonoBehaviour {

	private static BowlerScript _instance = null;
	public static BowlerScript SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(BowlerScript)) as BowlerScript;
			}
			return _instance;
		}
	}

	public Bowler BowlerObject;
	public BOWLER_TYPE bowlerType;
}
