/*
 * Hides the three titleStar children under Lock on objects named 1 through 15 at Awake.
 */
using UnityEngine;
public class EnableStar : MonoBehaviour {

	// Use this for initialization
	private void Awake(){
		for(int i=1; i<16; i++)
			for(int j=1; j<4; j++)
				GameObject.Find (i.ToString() + "").transform.Find("Lock").transform.Find("titleStar"+j).gameObject.SetActive(false);
	}
}
