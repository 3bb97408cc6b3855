/*
 * Plays a timed 3D decision effect and then hides it. StartEffect enables the two glow patches,
 * the effect quad, the yellow patch and effectCamera. It then plays the quad's animation, picks
 * the quad's texture from the effect, and starts two coroutines: one turns the blur sprite on
 * after 0.05 s, the other hides everything after 1.4 s. While showEffect is set, Update spins the
 * patches, and while startBlurEffect is also set, it steps the blur sprite sheet through
 * SetSpriteAnimation, which clears that flag once the frame index passes 5. resetEffectVariables
 * hides the same objects at once.
 */
using UnityEngine;
using System.Collections;

public class EffectHandler : MonoBehaviour
{
	
	private static EffectHandler _instance = null ;

	public GameObject glowRight ;
	public GameObject glowLeft ;
	public GameObject EffectType ;
	public GameObject Yellow_Patch ;
	public GameObject BlurEffect ;
	public bool startBlurEffect ;
	public bool showEffect = false;
	public int Speed = 300;
	public Camera effectCamera ;
	public Animation EffectUmpireDecision ;
	public EFFECTS curentEffet ;
	/// <summary>
	/// Sprite-sheet grid for the blur: colCount by rowCount cells, with totalCells frames played at
	/// fps; rowNumber and colNumber shift the first cell shown.
	/// </summary>
	public int colCount =3;
	public int rowCount =3;
	public int rowNumber ;
	public int colNumber ;
	public int totalCells = 9 ;
	public int fps = 3;

	/// <summary>
	/// Looks the component up in the scene on first use and caches it; returns null while none
	/// exists.
	/// </summary>
	public static EffectHandler SharedInstance {
				get {
						if (_instance == null) {
								_instance = FindObjectOfType (typeof(EffectHandler)) as EffectHandler ;
						}
						return _instance ;
				}
	}
	
	public void StartEffect (EFFECTS effect)
	{
		showEffect = true;
		glowRight.GetComponent<Renderer>().enabled = true ;
		glowLeft.GetComponent<Renderer>().enabled = true ;
		EffectType.GetComponent<Renderer>().enabled = true ;
		Yellow_Patch.GetComponent<Renderer>().enabled = true ;
		effectCamera.enabled = true ;
		curentEffet = effect ;

		switch (effect) {
		case EFFECTS.EFFECT_RUN_OUT: case EFFECTS.EFFECT_WIDE:
			EffectType.GetComponent<Animation> ().GetComponent<Animation> ().Play ();
			break;
		default:
			EffectType.GetComponent<Animation> ().GetComponent<Animation> ().Play ();
			break;
		}
		// In fun mode the EffectUmpireDecision clip runs at four times its speed.
		if (GameManager.SharedInstance.isFunMode)
			EffectType.GetComponent<Animation> ().GetComponent<Animation> () ["EffectUmpireDecision"].speed = 4 ;
		// Picks the texture as TEX_EFFECT_1_RUN plus the effect's ordinal, so IMAGE_TYPE entries from
		// TEX_EFFECT_1_RUN must stay in the same order as EFFECTS.
		EffectType.GetComponent<Renderer> ().material.mainTexture = Images.getTexture (IMAGE_TYPE.TEX_EFFECT_1_RUN + (int)effect) ;


		// The glow, blur and yellow-patch textures load only while glowRight has none, so later
		// calls reuse them; resetEffectVariables clears only the quad's texture.
		if (glowRight.GetComponent<Renderer> ().material.mainTexture == null) {
			glowRight.GetComponent<Renderer>().material.mainTexture = Images.getTexture(IMAGE_TYPE.TEX_ROUND_GLOW_PATCH) ;
			glowLeft.GetComponent<Renderer>().material.mainTexture = Images.getTexture(IMAGE_TYPE.TEX_ROUND_GLOW_PATCH) ;
			BlurEffect.GetComponent<Renderer>().material.mainTexture = Images.getTexture(IMAGE_TYPE.TEX_BLUR_SPRITE) ;
			Yellow_Patch.GetComponent<Renderer>().material.mainTexture = Images.getTexture(IMAGE_TYPE.TEX_YELLOW_PATCH) ;
		}
		// Both coroutines start together and are not stopped here, so a hide coroutine from an
		// earlier StartEffect can still fire while a newer effect is showing.
		StartCoroutine (blurEffectWait (0.05f));
		StartCoroutine (effectWaittime (1.4f));
		
	}
	
	void Update () 
	{
		if (showEffect) {
			glowRight.transform.Rotate(new Vector3(0,1,0) * Time.deltaTime * Speed);
			glowLeft.transform.Rotate(new Vector3(0,-1,0) * Time.deltaTime * Speed);
			Yellow_Patch.transform.Rotate(new Vector3(0,-1,0) * Time.deltaTime * Speed * 2);
			if (startBlurEffect) {
				SetSpriteAnimation (colCount, rowCount, rowNumber, colNumber, totalCells, fps, BlurEffect.transform);
			}
		}
	}

	IEnumerator blurEffectWait( float sec ) {
		startBlurEffect = true ;
		yield return new WaitForSeconds(sec);
		BlurEffect.GetComponent<Renderer>().enabled = true ;
	}

	public void resetEffectVariables() 
	{
		showEffect = false;
		glowRight.GetComponent<Renderer>().enabled = false ;
		glowLeft.GetComponent<Renderer>().enabled = false ;
		EffectType.GetComponent<Renderer>().enabled = false ;
		Yellow_Patch.GetComponent<Renderer>().enabled = false ;
		BlurEffect.GetComponent<Renderer>().enabled = false ;
		EffectType.GetComponent<Renderer> ().material.mainTexture = null ;
		effectCamera.enabled = false ;
		EffectType.GetComponent<Animation> ().GetComponent<Animation> ().Play ();
	}
	
	IEnumerator effectWaittime( float sec ) 
	{
		yield return new WaitForSeconds(sec);
		showEffect = false;
		glowRight.GetComponent<Renderer>().enabled = false ;
		glowLeft.GetComponent<Renderer>().enabled = false ;
		EffectType.GetComponent<Renderer>().enabled = false ;
		Yellow_Patch.GetComponent<Renderer>().enabled = false ;
		BlurEffect.GetComponent<Renderer>().enabled = false ;
		EffectType.GetComponent<Renderer> ().material.mainTexture = null ;
		effectCamera.enabled = false ;
		EffectType.GetComponent<Animation> ().GetComponent<Animation> ().Play ();
		// Only EFFECTS members with ordinal 0 to 2 move the game to SHOW_PITCH when the effect
		// ends.
		if ((InGamecontroller.SharedInstance != null) && ((int)curentEffet <= 2)) {
			InGamecontroller.SharedInstance.setCurrentInGameStateTo (INGAME_STATES.SHOW_PITCH);
		}
		curentEffet = EFFECTS.NONE ;
		CancelInvoke ("UpdateEffect");
	}
	
	/// <summary>
	/// The frame index comes from absolute Time.time, not from when the effect began. Example with
	/// fps 3, a 3x3 grid and rowNumber and colNumber 0: at Time.time 2.5 the index is 7 % 9 = 7.
	/// That is above 5, so blur stepping stops after this frame. uIndex is 1 and vIndex is 2, the
	/// size is one third, and the offset is (1/3, 2/3 - 2/3 = 0), the bottom-middle cell.
	/// </summary>
	void SetSpriteAnimation(int colCount ,int rowCount ,int rowNumber ,int colNumber, int totalCells, int fps,Transform effectTransform) 
	{
		// Calculate index
		int index = (int)(Time.time * fps);
		// Repeat when exhausting all cells
		index = index % totalCells;
		if (index > 5) 
			startBlurEffect = false ;
		// Size of every cell
		float sizeX = 1.0f / colCount;
		float sizeY = 1.0f / rowCount;
		Vector2 size = new Vector2(sizeX,sizeY);
		
		// split into horizontal and vertical index
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		float offsetX = (uIndex+colNumber) * size.x;
		float offsetY = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
		Vector2 offset = new Vector2(offsetX,offsetY);
		
		effectTransform.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		effectTransform.GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
		
		// Turns the blur renderer on with every stepped frame, so it can appear on the first
		// Update before blurEffectWait's delay ends.
		BlurEffect.GetComponent<Renderer>().enabled = true ;
	}

}
