using UnityEngine;
public class FadeIN : MonoBehaviour {
	public GameObject fadePlane;
	public float fadeSpeed = 32.5f;
	Color color;
	void Start(){
		color = GetComponent<Renderer>().material.color;
		color.a = 25f;
	}

	void Update () {
		// Alpha eases toward 25 and stops once it reaches 0.56. Lerp clamps the rate at 1.
		if(GetComponent<Renderer>().material.color.a<0.56f)
		GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color , color, fadeSpeed * Time.deltaTime) ;
	}
}
