/*
 * Holds the in-game scene's state: the current step, match counters, tutorial flags, achievement
 * counters and scene references. CheckGameStatus reads the counters to decide whether an innings
 * or the match has ended. It then resets the counters for a second innings or records the result,
 * and copies the outcome to GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class InGamecontroller {

	/// <summary>
	/// Searches the scene on first use; stays null while no InGamecontroller exists.
	/// </summary>
	private static InGamecontroller _instance = null;
	public static InGamecontroller SharedInstance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(InGamecontroller)) as InGamecontroller;
			}
			return _instance;
		}
	}

	public INGAME_STATES currentState;

	public int previousAdsoverno;
	public string DataPrefix;

	public TextAsset subChallenges_one_Target;
	public string Mydata;
	public string[] SC_one_Target;

	public List<int> WicketSequenceList = new List<int>();
	public List<int> FourSequenceList = new List<int>();
	public List<int> SixSequenceList = new List<int>();
	public List<int> RunsSequenceList = new List<int>();
	public List<BALL_TYPE> BallsTypeList = new List<BALL_TYPE>();

	//MATCH
	public bool isBowlingOnly, isBattingOnly, isBattingBowling;
	public bool isPlayerBatting;
	public int TotalOversToPlay;
	public int TotalWicketCount;
	public int TotalGameExtras;
	public int NoOfOversDone;
	public int WicketCount;
	public float RunRate;
	public int NoOfBallsThrown;
	public int goodBallCnt;
	public int OverExtras;
	public bool inningChange;
	public bool MatchEnd;
	public int runsRequireToWin;
	public int ballsRemaining;
	public int TournamentWicketCount;
	public int TargetRuns;
	public int CurrentMatchRuns;
	public bool isMatchDraw;
	public bool isPlayerTeamWin;

	//FUN MODE
	public int no_FunBallsPlayed;
	public int no_oldFunBallPlayed;
	public int no_oldMatchRuns;

	//SCREENS
	public bool showBowlingTutorial, showBattingtutorial, showFunModeTutorial;
	public bool isDisplayHud;
	public bool showPlayerSelectScreenAtStart;
	public bool isStartPlayingFunMode;

	//ACHIEVEMENTS
	public bool Check_RAISE_TO_BAT, Check_QUICK_HITTER, Check_RUN_MACHINE, Check_MASTER_BLASTER;
	public int THE_DESOLATOR_overWicketCount;
	public int THE_WRECKING_BALL_overWicketCount;
	public int sixHitCount_POWER_HITTER;
	public int sixHitCount_ThunderBlade;
	public int fourHitCount_serialHitter;
	public int fourHitCount_BoundaryBlaster;
	public int HatrickCount;
	public int FourHatrickCount;
	public int SixHatrickCount;
	public int Temp4sHattrik;
	public int Temp6sHattrik;

	//SCENE
	public AnimationClip[] BatsmanAnimationClips;
	public Transform[] FieldingPositions;
	public int FieldingIndex;
	public Fielder[] Fielders;

	public Material playerMaterial, playerPropsMaterial, PlayerhelmetPropsMaterial;
	public Material opponentMaterial, opponentPropsMaterial, OpponenthelmatePropsmaterial;
	public Material fielderMaterial, FielderPropsMaterial;
	public Material RunnerMaterial, RunnerPropsMaterial, RunnerHelmateMaterial;
	public Material WicketkeeperHelmateMaterial;

	public void setCurrentInGameStateTo(INGAME_STATES state)
	{
		currentState = state;
	}

	public void stopCrowdSounds()
	{
		// Removes the clip from MySound's playing map, so a later playSound starts it again.
		MySound.stopSound(SOUND_CLIP.INGAME_CROWD_MUSIC);
	}

	//#####################
	//GAME STATUS
	//#####################
	// Called when an over ends, the overs are used up, ten wickets fall, or the batting side
	// reaches the target in the second innings. The end of a second innings, or of a match of one
	// innings, ends the match; the first innings of a batting-and-bowling match hands over, the
	// other side needing one run more than were scored.
	public void CheckGameStatus()
	{
		// Cleared on every call, even when nothing ends.
		GameManager.SharedInstance.OverChange = false;

		// The target only counts in the second innings. For example, with TargetRuns 121, 121 runs
		// end the innings at once.
		bool targetReached = inningChange && CurrentMatchRuns >= TargetRuns;
		// Either limit ends the innings: the overs are used up or ten wickets have fallen.
		bool inningsOver = NoOfOversDone >= TotalOversToPlay || WicketCount >= 10;
		if(!targetReached && !inningsOver)
			return;

		// Single-innings modes end at the first finished innings. For example, a batting-only
		// match with two overs ends when NoOfOversDone reaches 2.
		if(inningChange || !isBattingBowling)
		{
			MatchEnd = true;
			bool battingSideWins = CurrentMatchRuns >= TargetRuns;
			// Level scores: one run short of the target.
			isMatchDraw = !battingSideWins && CurrentMatchRuns == TargetRuns - 1;
			// With TargetRuns 121, 120 runs is a draw. A total of 110 means the batting side lost,
			// so the player wins only when isPlayerBatting is false.
			isPlayerTeamWin = !isMatchDraw && (battingSideWins == isPlayerBatting);
		}
		else
		{
			inningChange = true;
			// The other side needs one more than was scored: 120 gives a target of 121.
			TargetRuns = CurrentMatchRuns + 1;
			isPlayerBatting = !isPlayerBatting;

			// Only the innings counters restart; TotalGameExtras and the achievement counters
			// carry over.
			CurrentMatchRuns = 0;
			NoOfOversDone = 0;
			WicketCount = 0;
			RunRate = 0;
			NoOfBallsThrown = 0;
			goodBallCnt = 0;
			OverExtras = 0;
		}

		// Runs after both branches, so GameManager sees the new target and batting side even when
		// only the innings changed.
		GameManager.SharedInstance.isMatchDraw = isMatchDraw;
		GameManager.SharedInstance.isPlayerTeamWin = isPlayerTeamWin;
		GameManager.SharedInstance.isPlayerBatting = isPlayerBatting;
		GameManager.SharedInstance.CurrentMatchRuns = CurrentMatchRuns;
		GameManager.SharedInstance.TargetRuns = TargetRuns;
	}
}
