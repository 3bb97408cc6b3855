/*
 * Gives scene-wide access to the batsman's and runner's innings and the out flag, finding the
 * component on first use.
 */
using UnityEngine;

public class BatsmanScript : MonoBehaviour {

	private static BatsmanScript _instance = null;
	public static BatsmanScript SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(BatsmanScript)) as BatsmanScript;
			}
			return _instance;
		}
	}

	public bool isBatsManOut;
	public Batsman BatsmanObject;
	public Batsman RunnerObject;
}
