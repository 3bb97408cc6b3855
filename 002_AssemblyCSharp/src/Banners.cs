/*
 * Draws a scoreboard plate for the current match event, slides it in, holds it, then slides it
 * back out. DisplayBanner picks the banner kind, sets the layout flags and the draw delegate, and
 * restarts the slide. Each BannersGUI call picks one of three boards from those flags. It runs the
 * delegate inside that board's group, so labels sit relative to the board, then moves the slide
 * one step. When the slide ends, DisplayBanner(NONE) stops all drawing.
 */
using UnityEngine;
using System.Diagnostics;

public class Banners : MonoBehaviour
{
	delegate void CurrentState();
	/// <summary>
	/// Draw routine for the active banner. NONE leaves the old delegate assigned, but the
	/// currentBanner checks in BannersGUI keep it from running.
	/// </summary>
	private CurrentState _currentBanner;
	public BANNERS currentBanner = BANNERS.NONE;

	public int Xpos=0,Ypos=0,Zpos=0,Apos=0;
	
	/// <summary>
	/// upsideflag picks the bottom board that slides up instead of the right-hand board that slides
	/// left; liveMatchFlag overrides both with the wide strip.
	/// </summary>
	bool upsideflag = false;
	bool liveMatchFlag = false;

	public bool showBanner = false;
	/// <summary>
	/// How far the board has slid in, moved in steps of 5; DisplayBanner resets it to 0.
	/// </summary>
	private float playerPlateOffset=0;
	
	private static Banners _instance = null;	
    public static Banners SharedInstance
    {
        get
        {
		    // Finds the first Banners in the scene on first use and caches it; if none exists it
		    // returns null and searches again on the next access.
		    if (_instance == null)
	        {
	            _instance = FindObjectOfType(typeof(Banners)) as Banners;
		    }
		    return _instance;	
		}
    }
		
	/// <summary>
	/// Slide limits per board: stepping by 5 from 0, the &lt;= tests let the offset reach 550, 125
	/// and 70 before reversing.
	/// </summary>
	private float PlateMovement = 549;
	private float PlateMovement1 = 124;
	private float PlateMovement2 = 69;

	public void BannersGUI()
	{
		if(_currentBanner!= null && currentBanner!=BANNERS.NONE && !upsideflag && !liveMatchFlag)
		{
			// The board starts at x 960 and moves left as the offset grows; at offset 550 its left
			// edge is at 410.
			gui.BeginGroup(960-playerPlateOffset, 443, 551, 210, string.Empty);
			gui.DrawTexture(0, 0, 551, 210, IMAGE_TYPE.TEX_HUD_PLAYER_DETAIL_BOARD);
    			_currentBanner.Invoke();
			gui.EndGroup();
			updateBanner();
		}
		if(_currentBanner!= null && currentBanner!=BANNERS.NONE && upsideflag && !liveMatchFlag)
		{
			gui.BeginGroup(210,640-playerPlateOffset, 530,124, string.Empty);
			gui.DrawTexture(0, 0, 530, 124, IMAGE_TYPE.TEX_HUD_BATSMANDETAILS);
			_currentBanner.Invoke();
			gui.EndGroup();
			updateBanner2();
		}
		// A live-match banner draws on this board alone, whatever upsideflag holds; the two boards
		// above skip it.
		if(_currentBanner!= null && currentBanner!=BANNERS.NONE && liveMatchFlag)
		{
			UnityEngine.Debug.Log("BannersGUIliveMatchFlag>>"+liveMatchFlag + " currentBanner >>>"+currentBanner); 
			gui.BeginGroup(210,640-playerPlateOffset, 709,69, string.Empty);
			gui.DrawTexture(0, 0, 709, 69, IMAGE_TYPE.TEX_QUICKMATCH_POPUP);
			_currentBanner.Invoke();
			gui.EndGroup();
			updateBanner3();
		}
	}
	
	public void DisplayBanner(BANNERS banner)
	{
		currentBanner = banner;		
		showBanner = true;
		playerPlateOffset = 0;
		// Cases that do not assign upsideflag or liveMatchFlag keep the values from the previous
		// banner; only NONE clears liveMatchFlag.
		switch(currentBanner)
		{
			case BANNERS.NONE:
				showBanner = false;
				upsideflag = false;
			liveMatchFlag = false;
				playerPlateOffset = 0;
				break;

			case BANNERS.BANNER_OPENING_BATSMEN:
				upsideflag = false;
				_currentBanner = new CurrentState(openingBatsmendetails);
				break;

			case BANNERS.BANNER_BATSMAN_DETAILS:
				upsideflag = true;
				_currentBanner = new CurrentState(batsmandetails);		
				break;	

			case BANNERS.BANNER_BOWLER_TO_BATSMAN_DETAILS:
				upsideflag = true;
				_currentBanner = new CurrentState(bowlerToBatsmanDetails);		
				break;	

			case BANNERS.BANNER_BOWLER_DETAILS:
				upsideflag = true;
				_currentBanner = new CurrentState(bowlerDetails);
				break;

			case BANNERS.BANNER_UMPIRE_DETAILS:
				_currentBanner = new CurrentState(umpireDetails);
				break;
		
			case BANNERS.BANNER_QUICKMATCH:
				 _currentBanner = new CurrentState(quickmatchDetails);
				break;

			case BANNERS.BANNERS_LIVEMATCH_DETAILS:
				liveMatchFlag = true;
				_currentBanner = new CurrentState(liveMatchDetails);
				break;
				
		}
		
		if(currentBanner != BANNERS.NONE)
		{
			showBanner = true;	
			playerPlateOffset = 0;
		}
		
		// Clearing reverse along with the offset means a call during an animation starts the new
		// banner again from the edge.
		reverse = false;	
	}
	
	public float StartTime;
	public bool reverse=false;
	/// <summary>
	/// Each call moves the board 5 units, so slide speed depends on how often it is called. Past
	/// 549 it records StartTime and holds 1.4 seconds (3 for opening batsmen), then steps back. The
	/// return after each step means NONE is set only on the call after the offset reaches -5.
	/// </summary>
	void updateBanner()
	{
		if(playerPlateOffset<=PlateMovement && !reverse)
		{
			playerPlateOffset+=5;
		}
		else if(!reverse)
		{
			reverse = true;
			StartTime = Time.time;
		}
		
		if(reverse && playerPlateOffset>=0)
		{
			float time = 1.4f;
			if(currentBanner == BANNERS.BANNER_OPENING_BATSMEN)
				time = 3;
			if(Time.time-StartTime>=time)
			{
				playerPlateOffset-=5;
				return;
			}
		}
		if(reverse && playerPlateOffset<=0)
		{
			DisplayBanner(BANNERS.NONE);
		}
	}
	
	/// <summary>
	/// Same hold-then-return cycle as updateBanner, but it reverses once the offset passes 124.
	/// </summary>
	public void updateBanner2()
	{
		if(playerPlateOffset<=PlateMovement1 && !reverse)
		{
			playerPlateOffset+=5;
		}
		else if(!reverse)
		{
			reverse = true;
			StartTime = Time.time;
		}
		
		if(reverse && playerPlateOffset>=0)
		{
			float time = 1.4f;
			if(currentBanner==BANNERS.BANNER_OPENING_BATSMEN)
				time = 3;
			
			if(Time.time-StartTime>=time)
			{
				playerPlateOffset-=5;
				return;
			}
		}
		if(reverse && playerPlateOffset<=0)
		{
			DisplayBanner(BANNERS.NONE);
		}
	}

	/// <summary>
	/// Reverses past 69 and slides straight back with no hold; NONE is set on the call after the
	/// offset reaches -5.
	/// </summary>
	public void updateBanner3()
	{
		if(playerPlateOffset <= PlateMovement2 && !reverse)
		{
			playerPlateOffset+=5;
		}
		else if(!reverse)
		{
			reverse = true;
			StartTime = Time.time;
		}
		
		if(reverse && playerPlateOffset >= 0)
		{
			playerPlateOffset-=5;
		}
			
		else if(reverse && playerPlateOffset <= 0)
		{
			DisplayBanner(BANNERS.NONE);
		}
	}
	void openingBatsmendetails()
	{
		gui.Label(161, 82, 695, 104, BatsmanScript.SharedInstance.BatsmanObject.Name, 24,GameManager.SharedInstance.myOrangeColor);
		gui.Label(161, 143, 695, 104, BatsmanScript.SharedInstance.RunnerObject.Name, 24,GameManager.SharedInstance.myGrayColor);
		if(InGamecontroller.SharedInstance.isPlayerBatting)
		{
			gui.BeginGroup(58,97, 54,55.75f, string.Empty);
			// The flag texture is a 446-tall strip of 55.75-tall cells, and the group clips to one
			// cell. Shifting up by index cells shows that team's flag; index 2 draws at y -111.5.
			gui.DrawTexture(0, -55.75f*GameManager.SharedInstance.playerTeamIndex, 54, 446, IMAGE_TYPE.TEX_COUNTRY_FLAG_SMALL);
			gui.EndGroup();
		}
		else
		{
			gui.BeginGroup(58,97, 54,55.75f, string.Empty);
			gui.DrawTexture(0, -55.75f*GameManager.SharedInstance.opponentTeamIndex, 54, 446, IMAGE_TYPE.TEX_COUNTRY_FLAG_SMALL);
			gui.EndGroup();
		}
	}
	
	void batsmandetails()
	{
		gui.Label(105, 50,695,104, BatsmanScript.SharedInstance.BatsmanObject.Name+"\t\t"+ BatsmanScript.SharedInstance.BatsmanObject.outStatus + "\t   "+BatsmanScript.SharedInstance.BatsmanObject.BatsmanRuns + "("+BatsmanScript.SharedInstance.BatsmanObject.BallsPlayed+")",24,GameManager.SharedInstance.myOrangeColor);
		gui.Label(160, 90,695,104, "4's : "+BatsmanScript.SharedInstance.BatsmanObject.Fours + "               6's : " +BatsmanScript.SharedInstance.BatsmanObject.Sixes,20,GameManager.SharedInstance.myGrayColor);     
	}
	
	void bowlerToBatsmanDetails()
	{
		if(BowlerScript.SharedInstance.BowlerObject == null)
			print("bowler is  null");
		if(BatsmanScript.SharedInstance.BatsmanObject == null)
			print("Batsman is  null");
		
		gui.Label(105, 50,695,104, BowlerScript.SharedInstance.BowlerObject.Name+" To "+ BatsmanScript.SharedInstance.BatsmanObject.Name ,24,GameManager.SharedInstance.myOrangeColor);
		// Overs shown as overs.balls: 3 completed overs and 4 good balls give 3 + 0.4 = 3.4.
		gui.Label(60, 90,695,104, "Overs : "+(BowlerScript.SharedInstance.BowlerObject.OverCount+BowlerScript.SharedInstance.BowlerObject.goodBallsThrown*0.1f) +" \t  Runs: "+BowlerScript.SharedInstance.BowlerObject.BowlerRuns + " \t  Wicket : " + BowlerScript.SharedInstance.BowlerObject.Wickets + " \tExtras : "+BowlerScript.SharedInstance.BowlerObject.BowlerExtras,20,GameManager.SharedInstance.myGrayColor);     
	}
	
	void bowlerDetails()
	{
		gui.Label(105, 50,695,104, BowlerScript.SharedInstance.BowlerObject.Name,24,GameManager.SharedInstance.myOrangeColor);
		gui.Label(75, 90,695,104, "Overs : "+(BowlerScript.SharedInstance.BowlerObject.OverCount+BowlerScript.SharedInstance.BowlerObject.goodBallsThrown*0.1f) +" \t  Runs: "+BowlerScript.SharedInstance.BowlerObject.BowlerRuns + " \t Wicket : " + BowlerScript.SharedInstance.BowlerObject.Wickets + " \t\tExtras : "+BowlerScript.SharedInstance.BowlerObject.BowlerExtras,16,GameManager.SharedInstance.myGrayColor);     		
	}
	
	void umpireDetails()
	{
		gui.Label(120, 97,695,104, "UMPIRE",16,Color.white);
		gui.Label(110, 165,695,104, "Jon Sample",16,Color.white);	
	}
	
	void quickmatchDetails()
	{
		gui.Label(75, 90,695,104, "Quick Match summ" ,16,Color.white);
	}
	
	void liveMatchDetails()
	{
		// Xpos shifts the title's x and Ypos widens its label box.
		gui.Label(105+Xpos, 50, 695+Ypos, 104, LiveScoreStripDataBase.sharedInstance.title,24,GameManager.SharedInstance.myOrangeColor);
	}
}
