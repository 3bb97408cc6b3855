/*
 * Runs the bowling HUD and the choice of pitch target, speed and spin for each delivery. A shared
 * instance is found lazily and called by the in-game state flow. setBallCursor sets the target and
 * moves to SET_BOWLING_SPEED, setBowlingSpeed fills indicatorCurrentValue and moves to
 * SET_SPIN_DIR, and SetSpinDirection settles the spin and moves to START_BOWLING. When the player
 * is batting these choices are random; otherwise player input decides them. DisplayIndicator draws
 * the needle, spin arrows and speed label from the shared values, and GetBowlingspeed and
 * getSpinDirection expose the results.
 */
using System;
using UnityEngine;

public class BallIndicatorScript : MonoBehaviour {


	private static BallIndicatorScript _instance = null;
	/// <summary>
	/// The scene is searched only while the cached reference compares equal to null, so a destroyed
	/// instance triggers a fresh search.
	/// </summary>
	public static BallIndicatorScript SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(BallIndicatorScript)) as BallIndicatorScript;
			}
			return _instance;
		}
	}

	public int indicatorLength = 1;
	public float indicatorSpeed = 0.5f;
	public Vector2 pos = new Vector2(0, 159);

	public float indicatorCurrentValue;
	public int bowlingMaxSpeed;
	public int bowlingMinSpeed;
	int bowlingSpeedConstant;
	int ballSpinDirection;
	
	public Transform[] BallLengthTypes;
	public Transform BallCursorTrans;
	public BALL_LENGTH_TYPES ballLenghtType;


	public Vector2 size;
	public Transform swipeIndicator;
	public bool isNoBall, isWideBall;



	public Texture2D dialTex;
	public Texture2D needleTex;
	public Vector2 dialPos;	
	public float topSpeed;
	public float stopAngle;
	public float topSpeedAngle;
	public float speed;
	
	public float xposNeedle;	
	public int Xpos;
	public int Ypos;
	public int WD;
	public int HT;
	public float maxValue;

	void Start () {

		 size = new Vector2(15, indicatorLength);

		// This is computed once here, so later edits to bowlingMaxSpeed or bowlingMinSpeed do not
		// reach GetBowlingspeed.
		bowlingSpeedConstant = bowlingMaxSpeed - bowlingMinSpeed;
		
		// Start throws if no object carries the Ball_Cursor tag, because the search returns null
		// before .transform is read.
		BallCursorTrans = GameObject.FindGameObjectWithTag("Ball_Cursor").transform;

		//NEEDLE
		xposNeedle = 49.16f;
		topSpeed = 100f;
		stopAngle = -285;
		topSpeedAngle = -430f;
	}
	void OnGUI()
	{
	}
	public void DisplayIndicator()
	{

		if(InGamecontroller.SharedInstance.currentState == INGAME_STATES.SHOW_PITCH)
			indicatorCurrentValue =0;
		gui.DrawTexture(0f, 391, 77f, 141f, IMAGE_TYPE.TEX_BALL_INDICATOR_BG);
		
		
		Rect temp = gui.ScaleRect(new Rect(-11.16f, 461, 0, 0));
		Vector2 pivot = new Vector2(temp.x,temp.y);
		// RotateAroundPivot changes GUI.matrix, so it is saved here and restored after the needle;
		// otherwise every later texture would draw rotated.
		Matrix4x4 matrix = GUI.matrix;		
		
		
		float CurValue = indicatorCurrentValue * 100f / topSpeed;
		// With topSpeed at 100, CurValue equals indicatorCurrentValue, and Lerp clamps it to 0..1.
		// So 0 gives -285 degrees, 0.5 gives -357.5 and 1 gives -430.
		float rot = Mathf.Lerp(stopAngle, topSpeedAngle, CurValue);	
		GUIUtility.RotateAroundPivot(rot,pivot);

		gui.DrawTexture(-60.32f, 445, 128f, 32f, IMAGE_TYPE.TEXT_NIDDLE);
		
		GUI.matrix = matrix;

		gui.DrawTexture(0,562, 181f, 79f, IMAGE_TYPE.TEX_BALLBACK);

		gui.BeginGroup(17, 436, 132, 195, string.Empty);

		gui.BeginGroup(17, 147, 103, 38, string.Empty);
		// The arrow strip is five 103-wide frames inside a 103-wide group, and the offset picks
		// one frame. Without backview, a direction of -2 gives |0| and frame 0, while 2 gives |-4|
		// and x = -412. Backview mirrors this when the player is batting.
		if(InGamecontroller.SharedInstance.isPlayerBatting)
		{
			if(GameManager.SharedInstance.isBackview)
				gui.DrawTexture(-103*Mathf.Abs(2-ballSpinDirection), 0, 515, 38f, IMAGE_TYPE.TEX_BALL_SPIN_ARROWS);
			else
				gui.DrawTexture(-103*Mathf.Abs(-2-ballSpinDirection), 0, 515, 38f, IMAGE_TYPE.TEX_BALL_SPIN_ARROWS);
		}
		else
			gui.DrawTexture(-103*Mathf.Abs(-2-ballSpinDirection), 0, 515, 38f, IMAGE_TYPE.TEX_BALL_SPIN_ARROWS);

		gui.EndGroup();
		gui.EndGroup();

		// The label strip holds three 36-wide frames. Values below 0.35 show frame 0, values below
		// 0.65 show frame 1, and the rest show frame 2.
		if(indicatorCurrentValue >= 0 && indicatorCurrentValue < 0.35f)
		{
			gui.BeginGroup(3, 455, 36, 13, string.Empty);
			gui.DrawTexture(0,0, 108, 13, IMAGE_TYPE.TEX_HUD_BALL_SPEED_TEXT);
			gui.EndGroup();
		}
		else if(indicatorCurrentValue >= 0.35f && indicatorCurrentValue < 0.65f)
		{
			gui.BeginGroup(3, 455, 36, 13, string.Empty);
			gui.DrawTexture(-36,0, 108, 13, IMAGE_TYPE.TEX_HUD_BALL_SPEED_TEXT);
			gui.EndGroup();
		}
		else if(indicatorCurrentValue >= 0.65f)
		{
			gui.BeginGroup(3, 455, 36, 13, string.Empty);
			gui.DrawTexture(-36*2,0, 108, 13, IMAGE_TYPE.TEX_HUD_BALL_SPEED_TEXT);
			gui.EndGroup();
		}

		if(!InGamecontroller.SharedInstance.isPlayerBatting)
		{
				// Either the large invisible touch area or the arrow button steps the spin left.
				// This works only in SET_SPIN_DIR and is clamped at -2.
				if(gui.Button(0f, 560, 100f, 200f, string.Empty, GUIStyle.none) || gui.Button(0, 583f, 31f, 27f, IMAGE_TYPE.BTN_INGAME_LEFT_ARROW_NORMAL, IMAGE_TYPE.BTN_INGAME_LEFT_ARROW_ACTIVE, false,null, string.Empty))
			{	

				if(InGamecontroller.SharedInstance.currentState == INGAME_STATES.SET_SPIN_DIR)
				{
					ballSpinDirection--;
					if(ballSpinDirection <= -2)
						ballSpinDirection = -2;

				}
			}
				if(gui.Button(120f, 560, 100f, 200f, string.Empty, GUIStyle.none) || gui.Button(139f, 583f, 31f, 27f, IMAGE_TYPE.BTN_INGAME_RIGHT_ARROW_NORMAL, IMAGE_TYPE.BTN_INGAME_RIGHT_ARROW_ACTIVE, false,null, string.Empty))
				{

					if(InGamecontroller.SharedInstance.currentState == INGAME_STATES.SET_SPIN_DIR)
				{
					ballSpinDirection++;
					if(ballSpinDirection >= 2)
						ballSpinDirection = 2;
				}
			}

		}

	}

	/// <summary>
	/// Returns the index of the non-null marker nearest to the cursor. If no marker qualifies, -1
	/// is cast to the enum.
	/// </summary>
	public BALL_LENGTH_TYPES GetBallLengthType()
	{
		float min = Mathf.Infinity;
		int ind = -1;
		
		for(int i =0; i<BallLengthTypes.Length;i++)
		{
			if(BallLengthTypes[i] != null)
			{
				float temp = Vector3.Distance(BallLengthTypes[i].transform.position, BallCursorTrans.position);
				
				if(temp < min)
				{
					
					min = temp;
					ind = i;
				}
			}
		}
		return (BALL_LENGTH_TYPES)ind;
	}

	public void initCursorPos()
	{
		if(GameManager.SharedInstance.isButtonMode || GameManager.SharedInstance.isFunMode)
		{
			// The integer Random.Range excludes its maximum, so this picks one of types 0 to 2.
			ballLenghtType = (BALL_LENGTH_TYPES)(UnityEngine.Random.Range(0,3));
		}
		else
			ballLenghtType = (BALL_LENGTH_TYPES)(UnityEngine.Random.Range(0,(BowlerScript.SharedInstance.bowlerType == BOWLER_TYPE.SPIN_BOWLER)?3:4+(UnityEngine.Random.Range(0,100) < 70?0:1)));	
		Vector3 pos;
		// Type 0 gets a tighter jitter, ±2 on x and ±1 on z, against ±3 and ±2 for the other
		// types. y is forced to 0.
		if((int)ballLenghtType ==0)
			pos = new Vector3(BallLengthTypes[(int)ballLenghtType].position.x+UnityEngine.Random.Range(-2f,2), 0f, BallLengthTypes[(int)ballLenghtType].position.z+UnityEngine.Random.Range(-1f,1));
		else
			pos = new Vector3(BallLengthTypes[(int)ballLenghtType].position.x+UnityEngine.Random.Range(-3f,3), 0f, BallLengthTypes[(int)ballLenghtType].position.z+UnityEngine.Random.Range(-2f,2));
		BallCursorTrans.position = pos;
	}
	
	public void setBallCursor()
	{
		MySound.playSound(SOUND_CLIP.INGAME_CROWD_MUSIC,transform, true);
		
		ballSpinDirection = 0;		
		if(InGamecontroller.SharedInstance.isPlayerBatting)
		{			
			initCursorPos();		
			InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.SET_BOWLING_SPEED);
		}
		else
		{
			BallCursor.SharedInstance.BallCursorUpdate();
			
			// A tap reaches the cursor only when it falls outside every HUD rectangle, so pressing
			// a button never moves the target.
			if(!gui.Contains(0, 20f, 100f, 100f)
				&& !gui.Contains(768, 403f, 110f, 130f)
				&& !gui.Contains(785, 550f, 350f, 100f)
				&& !gui.Contains(0, 0, 150f, 150f)
				&& !gui.Contains(893, 533f, 150f, 150f)

				&& !gui.Contains(10, 228, 83f, 66f)
				&& !gui.Contains(135, 575, 100f, 100f)
				&& !gui.Contains(0, 562, 181, 79)

				&& !gui.Contains(700.0f,581,250,52)

				&& !gui.Contains(26, 20, 41, 41)
				&& !gui.Contains(122, 27, 26, 31)
				&& !gui.Contains(120, 560, 100f, 200f)
				&& !gui.Contains(0, 560, 100f, 200f) 
				&& !gui.isBackKeyPressed)
			{
				TapControl.SharedInstance.UpdateTap();
			}
			
			// In the editor, a click on this area commits the length type nearest to the cursor.
			if(Application.isEditor && gui.Button(0, 433, 153, 205f, string.Empty, GUIStyle.none))
			{			
				ballLenghtType = GetBallLengthType();
				InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.SET_BOWLING_SPEED);
			}
		}
	}
	public void setBowlingSpeed()
	{

		MySound.playSound(SOUND_CLIP.INGAME_CROWD_MUSIC,transform, true);

		
		if(InGamecontroller.SharedInstance.isPlayerBatting)
		{
			if(indicatorCurrentValue == 0)
			{
				// maxValue is drawn only while the value is 0, which DisplayIndicator forces
				// during SHOW_PITCH. Range(1,100) yields 1 to 99, so 94 of 99 rolls, and every
				// fun-mode roll, use the lower cap.
				if(UnityEngine.Random.Range(1,100) < 95 || GameManager.SharedInstance.isFunMode)
					maxValue = UnityEngine.Random.Range(0.4f,0.84f);
				else
					maxValue = UnityEngine.Random.Range(0.4f,0.92f);
			}
			// The blend factor grows with total game time. With indicatorSpeed 0.5 it equals
			// Time.time, so once it reaches 1, Lerp returns maxValue exactly and the state
			// advances.
			indicatorCurrentValue = Mathf.Lerp(indicatorCurrentValue, maxValue, 2*indicatorSpeed*UnityEngine.Time.time);
			if(indicatorCurrentValue >= maxValue)	
				InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.SET_SPIN_DIR);
		}
		else
		{
			// The value sweeps 0 to 1 and back every 2 seconds, and a tap freezes it by changing
			// the state.
			indicatorCurrentValue = Mathf.PingPong(UnityEngine.Time.time , 1);	

			if(gui.Button(0,120,960,520,string.Empty,GUIStyle.none))
				InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.SET_SPIN_DIR);	
		}
		
		// Because the common cap is 0.84, a batting no-ball comes only from the 0.92 branch.
		isNoBall = (indicatorCurrentValue >=0.85f)?true:false;


		
	}
	
	public int GetBowlingspeed()
	{
		// Higher indicator values mean slower balls. With a max of 150 and a min of 110, the
		// constant is 40 and a value of 0.5 gives 130.
		return (int)(bowlingMaxSpeed - (bowlingSpeedConstant)*indicatorCurrentValue); 
	}
	
	public void SetSpinDirection()
	{

		MySound.playSound(SOUND_CLIP.INGAME_CROWD_MUSIC,transform, true);
		if(InGamecontroller.SharedInstance.isPlayerBatting)
		{
			// Length type 0 always gets no spin. Otherwise the integer range gives -2 to 2.
			if((int)ballLenghtType ==0)
				ballSpinDirection = 0;
			else
				ballSpinDirection = UnityEngine.Random.Range(-2,3);
			
			InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.START_BOWLING);
		}
		else if(gui.Contains(781, 560, 179f, 80f))
		{
			InGamecontroller.SharedInstance.setCurrentInGameStateTo(INGAME_STATES.START_BOWLING);
		}
		
	}
	public int getSpinDirection()
	{
		return ballSpinDirection;
	}
}
