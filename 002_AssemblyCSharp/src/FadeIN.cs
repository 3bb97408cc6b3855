using UnityEngine;
public class FadeIN : MonoBehaviour {
	public GameObject fadePlane;
	public float fadeSpeed = 3.25f;
	Color color;
	void Start(){
		color = GetComponent<Renderer>().material.color;
		color.a = 1f;
	}

	void Update () {
		// Alpha eases toward 1 (opaque), closing fadeSpeed * deltaTime of the gap each frame (about a
		// twentieth at 60 fps, a quarter second to the mark), and stops once it reaches 0.56. Lerp clamps
		// the rate at 1.
		if(GetComponent<Renderer>().material.color.a<0.56f)
		GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color , color, fadeSpeed * Time.deltaTime) ;
	}
}
