/*
 * Draws immediate-mode GUI overlays for match events. DisplayEffect stores a draw method in
 * _currentEffect, and EffectsGUI, called from a GUI pass elsewhere, invokes it each time.
 * EFFECTS.NONE hides the overlay, resets EffectHandler, stops crowd sounds and cancels every
 * coroutine here. DUCK_ANIMATION plays a sprite-sheet animation that ends itself. Other members
 * draw a fixed banner, which in fun mode ends after 1.5 s for the first three members.
 * DisplayEffectAfter delays a DisplayEffect call, and stopcoroutine lets a NONE in between cancel
 * it.
 */
using UnityEngine;
using System.Collections;

public class Effects : MonoBehaviour {
	
	private static Effects _instance = null ;
	private CurrentState _currentEffect ;
	public EFFECTS currentEffect ;
	public bool showEffect ;
	private bool stopcoroutine = false ;
	private int rowCount = 3 ;
	private int colCount = 3 ;
	private int totalcell ;
	private float width;
	private float height;
	private int index;
	private float waitTime;
	private int framePerSeconds = 65;
	private float duck_X ;
	private delegate void CurrentState();
	public int Xpos ;
	public int Ypos ;
	public Vector2 size = new Vector2();
	private Vector2 offset = new Vector2();
	void Start () {
	}
	
	public static Effects SharedInstance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(Effects)) as Effects ;
			}
			return _instance ;
		}
	}
	
	public void EffectsGUI () 
	{
		// Null until the first effect other than NONE is shown.
		if (_currentEffect != null) {
			_currentEffect() ;
		}
	}
	
	public void DisplayEffectAfter ( EFFECTS effect,float sec ) 
	{
		// DisplayEffect(NONE) clears this flag and stops coroutines, so a delayed effect queued
		// here is dropped if NONE comes first.
		stopcoroutine = true ;
		StartCoroutine (EffectWait (effect,sec)) ;
	}
	
	IEnumerator EffectWait( EFFECTS effect,float sec ) {
		yield return new WaitForSeconds(sec);
		if( stopcoroutine ) {
			DisplayEffect(effect) ;
		}
	}
	
	public void DisplayEffect ( EFFECTS effect) {
		currentEffect = effect ;
		showEffect = true ;
		switch ( currentEffect ) {
		case EFFECTS.NONE :
			showEffect = false ;
			EffectHandler.SharedInstance.resetEffectVariables () ;
			InGamecontroller.SharedInstance.stopCrowdSounds () ;
			stopcoroutine = false ;
			StopAllCoroutines();
			break;
		case EFFECTS.DUCK_ANIMATION :
			_currentEffect = duckAnimation ;
			totalcell= rowCount * colCount;
			width = (Images.getTexture(IMAGE_TYPE.TEX_DUCK_SPRITE)).width;
			height = (Images.getTexture(IMAGE_TYPE.TEX_DUCK_SPRITE)).height;
			// Cell size in texture pixels, one ninth of the sheet: width over 3 by height over 3.
			size = new Vector2(width / colCount, height / rowCount);
			duck_X = 0 ;
			waitTime = 0 ;
			break;
		default:
			_currentEffect = diplayEffect ;
			// Outside this case the banner stays drawn until something calls DisplayEffect(NONE).
			if (GameManager.SharedInstance.isFunMode != false && InGamecontroller.SharedInstance != null && (int)(currentEffect) <= 2) {
				StartCoroutine (effectWaittime (1.5f));
			}
			break;
		}
	}
	
	IEnumerator effectWaittime( float sec ) {
		yield return new WaitForSeconds(sec);
		showEffect = false ;
		if ((InGamecontroller.SharedInstance != null) && ((int)currentEffect <= 2)) {
			InGamecontroller.SharedInstance.setCurrentInGameStateTo (INGAME_STATES.SHOW_PITCH);
		}
		DisplayEffect (EFFECTS.NONE) ;
	}
	
	private void duckAnimation () 
	{
		// Advances per GUI call, not per second: duck_X gains 5 and waitTime gains 0.01 on each
		// call. After 10 calls waitTime is 0.1, so the index is (int)6.5 % 9 = 6, giving column 0,
		// row 2 and an offset of (0, -2 * size.y).
		duck_X += 5;
		waitTime = waitTime + 0.01f;
		index = (int)(waitTime * framePerSeconds) % (rowCount * colCount);
		index = index % totalcell; 
		
		offset.x = (index % colCount) * -size.x ;
		offset.y = (index / colCount) * -size.y ;

		// The group clips drawing to one cell at 733,450; the whole sheet is drawn shifted by the
		// negative offset, so only the chosen cell shows.
		gui.BeginGroup (733,450,size.x ,size.y, string.Empty) ;
		
		gui.DrawTexture (offset.x , offset.y,465,345 ,IMAGE_TYPE.TEX_DUCK_SPRITE ) ;
		gui.EndGroup () ;
		// Ends once duck_X reaches Screen.width (192 calls on a 960-pixel screen) while the
		// batsman-exit state holds; leaving that state ends it at once.
		if (duck_X >= Screen.width && InGamecontroller.SharedInstance.currentState == INGAME_STATES.BATSMAN_EXIT_GROUND ) {
			// Calls CheckGameStatus on an over change, when all overs or 10 wickets are done, or
			// when the target is reached after the innings change; in that last case MatchEnd is
			// cleared first.
			if (GameManager.SharedInstance.OverChange || InGamecontroller.SharedInstance.NoOfOversDone >= InGamecontroller.SharedInstance.TotalOversToPlay || InGamecontroller.SharedInstance.WicketCount >= 10 || ((InGamecontroller.SharedInstance.inningChange) && InGamecontroller.SharedInstance.CurrentMatchRuns >= InGamecontroller.SharedInstance.TargetRuns)) {
				if (InGamecontroller.SharedInstance.inningChange && InGamecontroller.SharedInstance.CurrentMatchRuns >= InGamecontroller.SharedInstance.TargetRuns) 
				  InGamecontroller.SharedInstance.MatchEnd = false ;
				InGamecontroller.SharedInstance.CheckGameStatus ();
			} 

			DisplayEffect (EFFECTS.NONE);
		}
		else if(InGamecontroller.SharedInstance.currentState != INGAME_STATES.BATSMAN_EXIT_GROUND ) {
			DisplayEffect (EFFECTS.NONE);
		}
		
	}
	
	
	private void diplayEffect ()
	{
		// Each banner fills 960 by 90 at the top-left; NONE and any member not listed draw
		// nothing.
		switch (currentEffect) {
		case EFFECTS.EFFECT_1_RUN :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_1_RUN);
			break;
		case EFFECTS.EFFECT_2_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_2_RUNS);
			break;
		case EFFECTS.EFFECT_3_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_3_RUNS);
			break;
		case EFFECTS.EFFECT_4_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_4_RUNS);
			break;
		case EFFECTS.EFFECT_6_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_6_RUNS);
			break;
		case EFFECTS.EFFECT_50_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_50_RUNS);
			break;
		case EFFECTS.EFFECT_100_RUNS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_100_RUNS);
			break;
		case EFFECTS.EFFECT_FREE_HITS :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_FREE_HITS);
			break;
		case EFFECTS.EFFECT_OUT :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_OUT);
			break;
		case EFFECTS.EFFECT_NOT_OUT :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_NOT_OUT);
			break;
		case EFFECTS.EFFECT_RUN_OUT :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_RUN_OUT);
			break;
		case EFFECTS.EFFECT_NO_BALL :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_NO_BALL);
			break;
		case EFFECTS.EFFECT_WIDE :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_WIDE);
			break;
		case EFFECTS.EFFECT_POWER_PLAY :
			gui.DrawTexture(0f, 0f, 960f, 90f, IMAGE_TYPE.TEX_EFFECT_POWER_PLAY);
			break;
		default:
			
			break;
		}
	}
}
