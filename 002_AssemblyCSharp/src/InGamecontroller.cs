/*
 * Sets up the in-game scene when it starts. It either restores a match from PlayerPrefs keys with
 * the SET suffix (when GameManager.IngameFlag is set) or starts a fresh match from the plain
 * DataPrefix keys. Both paths load the stadium prefab and skybox, then collect fielding positions
 * and fielder components from the scene. They copy the match flags and runs into GameManager and
 * finally choose the first INGAME_STATES value for the mode. The texture helpers call Init first,
 * because the batting side it settles decides whether fielders and the runner wear the player's or
 * the opponent's textures.
 */
using UnityEngine;

public partial class InGamecontroller : MonoBehaviour {
	
	//#####################
	//START
	//INIT ONCE 
	//#####################
	void Start () {
		
		previousAdsoverno = 0;
		
		_instance = null;
		
		// Every per-match key in this file is built by putting this prefix in front of the key
		// name, so it must be read before any of those keys are used.
		DataPrefix = PlayerPrefs.GetString("DataPrefix"); 
		string FunDataPrefix="";
		
		
		// Both start paths need the batsman clips, so they are loaded before the branch.
		loadBatsManClips();
		
		if(!GameManager.SharedInstance.isFunMode ){
            #region SubChallenge
            // Only league numbers 1 to 5 load a sub-challenge asset. Any other number leaves
            // subChallenges_one_Target with whatever it already held when its text is read below.
            switch (GameManager.SharedInstance.LeagueSelectedNo)
            {
                case 1:
                    subChallenges_one_Target = Resources.Load("SubChallenges_1") as TextAsset;
                    break;
                case 2:
                    subChallenges_one_Target = Resources.Load("SubChallenges_2") as TextAsset;
                    break;
                case 3:
                    subChallenges_one_Target = Resources.Load("SubChallenges_3") as TextAsset;
                    break;
                case 4:
                    subChallenges_one_Target = Resources.Load("SubChallenges_4") as TextAsset;
                    break;
                case 5:
                    subChallenges_one_Target = Resources.Load("SubChallenges_5") as TextAsset;
                    break;
            }
            Mydata = subChallenges_one_Target.text;
            // The asset's text is cut at each '/'. For example, "a/b/c" gives three entries in
            // SC_one_Target.
            SC_one_Target = Mydata.Split('/');
            #endregion
        }
		// Each mode sets its own popup flag key, with the IPL, W, T, H or Q prefix, and sets
		// GroupNormal. GroupNormal is 0 for IPL and the weekly tournament and 1 for every other
		// mode. resetGameStartVariables later uses it to choose which isBatsManOutSET key to
		// clear.
		if(GameManager.SharedInstance.isPlayingIPL){
            
            PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup",1);
            PlayerPrefs.SetInt("GroupNormal",0);
		}
		else if(GameManager.SharedInstance.isPlayingWeekly_Tournament){
            PlayerPrefs.SetInt("WisShowGameSaveDataPopup",1);
            PlayerPrefs.SetInt("GroupNormal",0);
        }
		else if(GameManager.SharedInstance.isPlayingTournament){
			PlayerPrefs.SetInt("TisShowGameSaveDataPopup",1);
			PlayerPrefs.SetInt("isPlayingTournamentSET",1);
			PlayerPrefs.SetInt("GroupNormal",1);
		}
		else if(GameManager.SharedInstance.isFunMode){
			
			PlayerPrefs.SetInt("HisShowGameSaveDataPopup",1);
			PlayerPrefs.SetInt("isFunModeSET",1);
			PlayerPrefs.SetInt("GroupNormal",1);
		}
		else{
			
			PlayerPrefs.SetInt("QisShowGameSaveDataPopup",1);
			PlayerPrefs.SetInt("GroupNormal",1);
		
		}	
		
		// This branch rebuilds a match from saved keys. FunDataPrefix becomes "W" for the weekly
		// tournament and DataPrefix for every other mode, so the SET keys below read from the
		// right slot.
		if(GameManager.SharedInstance.IngameFlag){
            if (GameManager.SharedInstance.isPlayingIPL)
            {
                FunDataPrefix = DataPrefix;
                PlayerPrefs.SetInt("IPLisPlaying_IPLSET", 1);
                PlayerPrefs.SetInt("IPLisShowGameSaveDataPopup", 1);

                GameManager.SharedInstance.isLoading = false;
                WicketSequenceList.Clear();
            }
			else  if(GameManager.SharedInstance.isPlayingWeekly_Tournament){
                FunDataPrefix = "W";

                // The weekly stadium index comes from the "WGroundIndexSET" key, and the night
                // skybox is always used for it.
                Instantiate(Resources.Load("Prefabs/Stadium/"+GameManager.SharedInstance.GROUND[PlayerPrefs.GetInt(FunDataPrefix+"GroundIndexSET")]) as GameObject) ;
                RenderSettings.skybox = Resources.Load("SkyBox/StarryNight Skybox") as Material;
                
				
				PlayerPrefs.SetInt("WisPlayingWeekly_TournamentSET",1);
				PlayerPrefs.SetInt("WisShowGameSaveDataPopup",1);
                 
				GameManager.SharedInstance.isLoading = false;
                WicketSequenceList.Clear();
			}else{
				FunDataPrefix = DataPrefix;
			}
			
			
            
            
			if(GameManager.SharedInstance.isFunMode){
                PlayerPrefs.SetInt("isFunModeSET",1);
			}
			
			// The weekly tournament's saved stadium is already placed above.
			if(GameManager.SharedInstance.isFunMode || GameManager.SharedInstance.isPlayingIPL)
			{
				// Fun mode and IPL take the ground from the plain DataPrefix "GroundIndex" key,
				// not the SET key, and always get the night skybox.
				Instantiate(Resources.Load("Prefabs/Stadium/"+GameManager.SharedInstance.GROUND[PlayerPrefs.GetInt(DataPrefix+"GroundIndex")]) as GameObject) ;
				
				RenderSettings.skybox = Resources.Load("SkyBox/StarryNight Skybox") as Material;
				
			}else if(!GameManager.SharedInstance.isPlayingWeekly_Tournament){
				
				Instantiate(Resources.Load("Prefabs/Stadium/"+GameManager.SharedInstance.GROUND[PlayerPrefs.GetInt(FunDataPrefix+"GroundIndexSET")]) as GameObject) ;
				
				// In the remaining modes, ground index 0 gets the sunny skybox and any other index
				// gets the night one.
				if(PlayerPrefs.GetInt(FunDataPrefix+"GroundIndexSET") == 0)
					RenderSettings.skybox = Resources.Load("SkyBox/Sunny3 Skybox") as Material; 
				else
					RenderSettings.skybox = Resources.Load("SkyBox/StarryNight Skybox") as Material; 
			}
			
			
			// When a mode flag was saved under the SET keys, the modes and the batting side come
			// from them. The batting side is then copied back under the plain DataPrefix key so
			// later reads of that key agree.
			if(PlayerPrefs.GetInt(FunDataPrefix+"isBowlingOnlySET") != 0 || PlayerPrefs.GetInt(FunDataPrefix+"isBattingOnlySET") != 0 || PlayerPrefs.GetInt(FunDataPrefix+"isBattingBowlingSET") != 0)
			{
				// PlayerPrefs.GetInt returns 0 for a missing key, so any flag that was never saved
				// reads as false.
				isBowlingOnly = (PlayerPrefs.GetInt(FunDataPrefix+"isBowlingOnlySET") == 0) ? false : true;
				isBattingOnly = (PlayerPrefs.GetInt(FunDataPrefix+"isBattingOnlySET") == 0) ? false : true;	
				isBattingBowling  = (PlayerPrefs.GetInt(FunDataPrefix+"isBattingBowlingSET") == 0) ? false : true;
				isPlayerBatting = (PlayerPrefs.GetInt(FunDataPrefix+"isPlayerBattingSET") == 0) ? false : true;
				
				PlayerPrefs.SetInt(DataPrefix+"isPlayerBatting",isPlayerBatting ? 1 : 0);
			}
			else
			{
				// No SET mode flag was saved, so the mode comes from the plain DataPrefix keys
				// instead.
				isBowlingOnly = (PlayerPrefs.GetInt(DataPrefix+"isBowlingOnly") == 0) ? false : true;
				isBattingOnly = (PlayerPrefs.GetInt(DataPrefix+"isBattingOnly") == 0) ? false : true;	
				isBattingBowling  = (PlayerPrefs.GetInt(DataPrefix+"isBattingBowling") == 0) ? false : true;
				isPlayerBatting = (PlayerPrefs.GetInt(DataPrefix+"isPlayerBatting") == 0) ? false : true;
				
			}
			
			
			// The over, wicket, extras and ball counters come back from their SET keys. A key that
			// was never written restores as 0.
			TotalOversToPlay = PlayerPrefs.GetInt(FunDataPrefix+"TotalOversToPlaySET");
			
			
			TotalWicketCount = PlayerPrefs.GetInt(FunDataPrefix+"TotalWicketCountSET");
			
			NoOfOversDone = PlayerPrefs.GetInt(FunDataPrefix+"NoOfOversDoneSET");
			TotalGameExtras = PlayerPrefs.GetInt(FunDataPrefix+"TotalGameExtrasSET");
			WicketCount = PlayerPrefs.GetInt(FunDataPrefix+"WicketCountSET");
			RunRate = PlayerPrefs.GetFloat(FunDataPrefix+"RunRateSET");
			
			NoOfBallsThrown = PlayerPrefs.GetInt(FunDataPrefix+"NoOfBallsThrownSET");
			goodBallCnt = PlayerPrefs.GetInt(FunDataPrefix+"goodBallCnt");
			OverExtras = PlayerPrefs.GetInt(FunDataPrefix+"OverExtrasSET");
			
			inningChange = (PlayerPrefs.GetInt(FunDataPrefix+"inningChange") == 0) ? false : true;
			MatchEnd = (PlayerPrefs.GetInt(FunDataPrefix+"MatchEnd") == 0) ? false : true;
			runsRequireToWin = PlayerPrefs.GetInt(FunDataPrefix+"runsRequireToWin");
			ballsRemaining = PlayerPrefs.GetInt(FunDataPrefix+"ballsRemaining");
		
			// In tournament play the team indices are left as GameManager already has them. Every
			// other mode restores them from the save.
			if(!GameManager.SharedInstance.isPlayingTournament){
			
				GameManager.SharedInstance.playerTeamIndex = PlayerPrefs.GetInt(FunDataPrefix+"playerTeamIndexSET");
				GameManager.SharedInstance.opponentTeamIndex = PlayerPrefs.GetInt(FunDataPrefix+"opponentTeamIndexSET");
				
			}
			
			GameManager.SharedInstance.BatsManIndex = PlayerPrefs.GetInt(FunDataPrefix+"BatsmanIndexSET");
			GameManager.SharedInstance.RunnerIndex = PlayerPrefs.GetInt(FunDataPrefix+"RunnerIndexSET");
			GameManager.SharedInstance.BowlerIndex  = PlayerPrefs.GetInt(FunDataPrefix+"BowlerIndexSET");
			
			BatsmanScript.SharedInstance.isBatsManOut =  (PlayerPrefs.GetInt(FunDataPrefix+"isBatsManOutSET") == 0) ? false : true;
			
			GameManager.SharedInstance.SetGameLevel();
			
			
			// A saved target above zero is reused. Otherwise a new target is rolled and written
			// back, so the next restore takes this first path and keeps the same target.
			if(PlayerPrefs.GetInt(FunDataPrefix+"TargetRunsSET")>0){
			
				TargetRuns = PlayerPrefs.GetInt(FunDataPrefix+"TargetRunsSET");
				
			}else{
				
				GameManager.SharedInstance.SetGameLevel();
				// Total_level 0 to 5 gives DifficultyIndex 0, 6 to 10 gives 1, and 11 to 15 gives
				// 2. Above 15 the stored DifficultyIndex is left unchanged.
				if(PlayerPrefs.GetInt("Total_level")<=5){
                    PlayerPrefs.SetInt("DifficultyIndex" , 0);
                } 
				else if(PlayerPrefs.GetInt("Total_level")<=10){
                    PlayerPrefs.SetInt("DifficultyIndex" , 1);
                } 
				else if(PlayerPrefs.GetInt("Total_level")<=15){
                    PlayerPrefs.SetInt("DifficultyIndex" , 2);
                }
                float[] LevelArrange = new float[] {7.4f,8.5f, 8.8f, 10f, 12f, 18f};
				
				// Each difficulty uses a pair of entries in LevelArrange. With index 1, low is
				// LevelArrange[2] = 8.8 and high is LevelArrange[3] + 1 = 11. DifficultyIndex must
				// stay between 0 and 2, or these reads go past the six-entry array.
				float RunsLow_new = LevelArrange[PlayerPrefs.GetInt("DifficultyIndex") * 2];
				float RunHigh_new = LevelArrange[PlayerPrefs.GetInt("DifficultyIndex") * 2 + 1] + 1;

				
				if(GameManager.SharedInstance.isPlayingIPL){
					TargetRuns = (int)((Random.Range(RunsLow_new,RunHigh_new)*3000));
				}else{
					// The rolled rate is multiplied by the over count and truncated. With index 1
					// and 5 overs, Random.Range(8.8, 11) * 5 gives a target from 44 to 55. With 0
					// overs the target is 0, so the next restore rolls a new one.
					TargetRuns = (int)((Random.Range(RunsLow_new,RunHigh_new)*PlayerPrefs.GetInt(DataPrefix+"TotalOversToPlay")));	
				}
				PlayerPrefs.SetInt(FunDataPrefix+"TargetRuns",TargetRuns);
                PlayerPrefs.SetInt(FunDataPrefix + "TargetRunsSET" ,  TargetRuns );
				
			}
			
			CurrentMatchRuns = PlayerPrefs.GetInt(FunDataPrefix+"CurrentMatchRunsSET");
				
			// The stadium prefab has already been instantiated above, so GameObject.Find can reach
			// the fielding markers and tagged fielders it contains.
			loadFieldingPositions();
			loadFielderScripts();
			
			
			//TOURNAMENT SPECIFIC
			if(GameManager.SharedInstance.isPlayingTournament){
				TournamentWicketCount = PlayerPrefs.GetInt(FunDataPrefix+"TournamentWicketCountSET");
				
			}
			
			
			GameManager.SharedInstance.isLoading = false;
				
			if(!GameManager.SharedInstance.isFunMode){
				GameManager.SharedInstance.showstartfunmodeinfo = false;
			}
			 
			// The wicket, four, six and runs sequence lists are not saved, so they start empty
			// after a restore.
			WicketSequenceList.Clear();
			FourSequenceList.Clear();
			SixSequenceList.Clear();
			RunsSequenceList.Clear();

			// These values are mirrored into GameManager so that code reading the shared instance
			// sees the same match state as this controller.
			GameManager.SharedInstance.isMatchDraw = isMatchDraw;
			GameManager.SharedInstance.isPlayerTeamWin = isPlayerTeamWin;
			GameManager.SharedInstance.isPlayerBatting = isPlayerBatting;
			GameManager.SharedInstance.isBattingOnly = isBattingOnly;
			GameManager.SharedInstance.isBowlingOnly = isBowlingOnly;
			GameManager.SharedInstance.isBattingBowling = isBattingBowling;
			GameManager.SharedInstance.CurrentMatchRuns = CurrentMatchRuns;
			GameManager.SharedInstance.TargetRuns = TargetRuns;

			
			if(GameManager.SharedInstance.isFunMode){
				 
				GameManager.SharedInstance.isBackview = true;
				GameManager.SharedInstance.isButtonMode = true ;
				GameManager.SharedInstance.isJoyStickMode = false ;
				
				
				no_FunBallsPlayed = PlayerPrefs.GetInt("no_FunBallsPlayedSET");
				// In fun mode this overwrites the isBatsManOut value read earlier, this time from
				// the DataPrefix key.
				BatsmanScript.SharedInstance.isBatsManOut =  (PlayerPrefs.GetInt(DataPrefix+"isBatsManOutSET") == 0) ? false : true;
				no_oldFunBallPlayed = PlayerPrefs.GetInt("no_oldFunBallPlayedSET");
				no_oldMatchRuns = PlayerPrefs.GetInt("no_oldMatchRunsSET");
				
				
			}else{
				
				GameManager.SharedInstance.isBackview = (GameManager.SharedInstance.cameraCount == 0) ? false : true;
				
				// controlCount 0 means swipe control, 1 means buttons and 2 means joystick. Any
				// other value leaves both flags as they were.
				switch(GameManager.SharedInstance.controlCount){
					
				case 0://Swipe
					GameManager.SharedInstance.isButtonMode = false ;
					GameManager.SharedInstance.isJoyStickMode = false ;
					break;
				case 1:
					GameManager.SharedInstance.isButtonMode = true ;
					GameManager.SharedInstance.isJoyStickMode = false ;
					break;
				case 2:
					GameManager.SharedInstance.isButtonMode = false ;
					GameManager.SharedInstance.isJoyStickMode = true ;
					break;
					
				}
				
			}
			
			
			
			BallsTypeList.Clear();
			// The list is restored from a saved count plus one key per entry, each key ending in
			// its index. For example, entry 2 in the weekly tournament is read from
			// "WBallsTypeList.ToString()2" and cast to BALL_TYPE. A missing count leaves the list
			// empty.
			for(int i=0;i<PlayerPrefs.GetInt(FunDataPrefix+"BallsTypeList.Count");i++){
				BallsTypeList.Add((    BALL_TYPE  )PlayerPrefs.GetInt(FunDataPrefix+"BallsTypeList.ToString()"+i)   );
			}
			
			
			
			// A restored IPL match and a restored weekly match both go to the same saved-data
			// state. Fun mode goes to SET_EXHIBITION, and every other mode goes to SAVED_DATA.
			if(GameManager.SharedInstance.isPlayingIPL){
				setCurrentInGameStateTo(INGAME_STATES.SAVEDATA_WEEKELY_TOURNAMENT);
			}else if(GameManager.SharedInstance.isPlayingWeekly_Tournament){
				setCurrentInGameStateTo(INGAME_STATES.SAVEDATA_WEEKELY_TOURNAMENT);
			}else
				setCurrentInGameStateTo( ( GameManager.SharedInstance.isFunMode ? INGAME_STATES.SET_EXHIBITION : INGAME_STATES.SAVED_DATA ) );
		}else{
			
			// A fresh match reads only the three mode flags here. isPlayerBatting and
			// TotalOversToPlay are read later, when Init runs.
			isBowlingOnly = (PlayerPrefs.GetInt(DataPrefix+"isBowlingOnly") == 0) ? false : true;
			isBattingOnly = (PlayerPrefs.GetInt(DataPrefix+"isBattingOnly") == 0) ? false : true;	
			isBattingBowling = (PlayerPrefs.GetInt(DataPrefix+"isBattingBowling") == 0) ? false : true;
			PlayerPrefs.SetInt(DataPrefix+"CoinsAdded",0);
			isDisplayHud = false;		
			
			
			
			
			// The fresh-match stadium comes from the plain GroundIndex key. Ground 0 gets the
			// sunny skybox below and any other ground gets the night one.
			Instantiate(Resources.Load("Prefabs/Stadium/"+GameManager.SharedInstance.GROUND[PlayerPrefs.GetInt(DataPrefix+"GroundIndex")]) as GameObject) ;
			
			NoOfBallsThrown = 0;
			
			loadFieldingPositions();
			loadFielderScripts();
			
			// A tutorial flag is true while its key is still 0 or missing. The tutorial stops
			// showing once some code stores a nonzero value there.
			showBowlingTutorial = (PlayerPrefs.GetInt("showBowlingTutorial") == 0) ? true : false;
			showBattingtutorial = (PlayerPrefs.GetInt("showBattingtutorial") == 0) ? true : false;
			showFunModeTutorial = (PlayerPrefs.GetInt("showFunModeTutorial") == 0) ? true : false;
		
			
			if(PlayerPrefs.GetInt(DataPrefix+"GroundIndex") == 0)
				RenderSettings.skybox = Resources.Load("SkyBox/Sunny3 Skybox") as Material; 
			else
				RenderSettings.skybox = Resources.Load("SkyBox/StarryNight Skybox") as Material; 
			
			
			
			if(GameManager.SharedInstance.isPlayingTournament){
				TournamentWicketCount = PlayerPrefs.GetInt("TournamentWicketCount");
			}

			TotalWicketCount = PlayerPrefs.GetInt("TotalWicketCount");
			
			
			
			GameManager.SharedInstance.isLoading = false;
			
			
			// This runs after the fielders are loaded and before the state is chosen. It zeroes
			// the counters and the target, then copies the flags into GameManager.
			resetGameStartVariables();
			
			
			MatchEnd = false;	
			
			showBowlingTutorial = (PlayerPrefs.GetInt("showBowlingTutorial") == 0) ? true : false;
			showBattingtutorial = (PlayerPrefs.GetInt("showBattingtutorial") == 0) ? true : false;
			showFunModeTutorial = (PlayerPrefs.GetInt("showFunModeTutorial") == 0) ? true : false;
			
			if(!GameManager.SharedInstance.isFunMode)
				GameManager.SharedInstance.showstartfunmodeinfo = false;
			
			
			if(GameManager.SharedInstance.isPlayingIPL){
                // Only a fresh IPL match sets this login key before entering SET_IPL.
                PlayerPrefs.SetInt("isTodayMatchLogin" ,1);
				setCurrentInGameStateTo(INGAME_STATES.SET_IPL);
			}
			else if(GameManager.SharedInstance.isPlayingWeekly_Tournament){
				setCurrentInGameStateTo(INGAME_STATES.SET_WEEKELY_TOURNAMENT);
			}else
				setCurrentInGameStateTo( ( GameManager.SharedInstance.isFunMode ? INGAME_STATES.SET_EXHIBITION : INGAME_STATES.SET ) );
		}
	}
	
	
	//#####################
	//RESET START VARIABLES
	//#####################
	public void resetGameStartVariables(){
		
		// Clears the bowler, batsman and runner object references along with every match counter,
		// so a new match starts from zero. It then copies the current match flags into GameManager
		// and applies the camera and control settings, just as the restore path does.
		BowlerScript.SharedInstance.BowlerObject = null ;
		BatsmanScript.SharedInstance.BatsmanObject = null ;
		BatsmanScript.SharedInstance.RunnerObject = null ; 
		
		
		BatsmanScript.SharedInstance.isBatsManOut = false ;
		// When GroupNormal is 1 or DataPrefix is "IPL" or "QC", the DataPrefix key is cleared.
		// Otherwise, for example in the weekly tournament under another prefix, the
		// "WisBatsManOutSET" key is cleared.
		if(PlayerPrefs.GetInt("GroupNormal") == 1 ||DataPrefix.Equals("IPL")||DataPrefix.Equals("QC"))
        PlayerPrefs.SetInt(DataPrefix+"isBatsManOutSET", 0 );
		else
        PlayerPrefs.SetInt("WisBatsManOutSET", 0 );
		
		
		//GOAL-OVERVIEW GAME VARIABLES
		NoOfOversDone = 0;
		TotalGameExtras = 0;
		WicketCount = 0;		
		RunRate = 0;
		
		NoOfBallsThrown = 0;
		goodBallCnt = 0;
		OverExtras = 0;
		
		//QUICK START VARIABLES
		
			Check_RAISE_TO_BAT  = true;
			Check_QUICK_HITTER  = true ;
			Check_RUN_MACHINE  = true ;
			Check_MASTER_BLASTER  = true ;
	         
		
		
		//GOAL-OVERVIEW GAME VARIABLES
        THE_DESOLATOR_overWicketCount=0;//2 wickets in 1 over
        THE_WRECKING_BALL_overWicketCount=0;//3 wickets in 1 over
        sixHitCount_POWER_HITTER=0;
        sixHitCount_ThunderBlade=0;
        fourHitCount_serialHitter = 0;
        fourHitCount_BoundaryBlaster = 0;
        HatrickCount=0;//Hatrick
        FourHatrickCount=0;
        SixHatrickCount=0;
        Temp4sHattrik=0;
        Temp6sHattrik=0;
		// TargetRuns and CurrentMatchRuns are zeroed before the copy below, so GameManager
		// receives 0 for both.
		TargetRuns = 0;
		
		
		CurrentMatchRuns = 0;
		
		BallsTypeList.Clear();
		WicketSequenceList.Clear();
		SixSequenceList.Clear();
		FourSequenceList.Clear();
		RunsSequenceList.Clear();

		// isPlayerBatting, isMatchDraw and isPlayerTeamWin are copied with whatever values the
		// fields hold at this point. In the fresh path of Start, isPlayerBatting has not yet been
		// read from prefs.
		GameManager.SharedInstance.isMatchDraw = isMatchDraw;
		GameManager.SharedInstance.isPlayerTeamWin = isPlayerTeamWin;
		GameManager.SharedInstance.isPlayerBatting = isPlayerBatting;
		GameManager.SharedInstance.isBattingOnly = isBattingOnly;
		GameManager.SharedInstance.isBowlingOnly = isBowlingOnly;
		GameManager.SharedInstance.isBattingBowling = isBattingBowling;
		GameManager.SharedInstance.CurrentMatchRuns = CurrentMatchRuns;
		GameManager.SharedInstance.TargetRuns = TargetRuns;

		
		//OTHERS
		showPlayerSelectScreenAtStart = true ;
		// Fun-mode ball count restarts at zero, but the saved old ball and run totals are loaded
		// back just below.
		isStartPlayingFunMode = false;
		no_FunBallsPlayed = 0;
		if(GameManager.SharedInstance.isFunMode){
			
			GameManager.SharedInstance.isBackview = true;
			GameManager.SharedInstance.isButtonMode = true ;
			GameManager.SharedInstance.isJoyStickMode = false ;
			
			no_oldFunBallPlayed = PlayerPrefs.GetInt("no_oldFunBallPlayedSET");
			no_oldMatchRuns = PlayerPrefs.GetInt("no_oldMatchRunsSET");
			
		}else{
			
			// cameraCount 0 turns the back view off, and any other value turns it on.
			GameManager.SharedInstance.isBackview = (GameManager.SharedInstance.cameraCount == 0) ? false : true;
			
			switch(GameManager.SharedInstance.controlCount){
				
			case 0://Swipe
				GameManager.SharedInstance.isButtonMode = false ;
				GameManager.SharedInstance.isJoyStickMode = false ;
				break;
			case 1:
				GameManager.SharedInstance.isButtonMode = true ;
				GameManager.SharedInstance.isJoyStickMode = false ;
				break;
			case 2:
				GameManager.SharedInstance.isButtonMode = false ;
				GameManager.SharedInstance.isJoyStickMode = true ;
				break;
				
			}
			
		}
		
			
		
	}
	
    
#region INIT
	//#####################
	//INIT ANIMATION CLIPS
	//#####################
	void loadBatsManClips(){
		
		// One clip is loaded per index 0 to 53, named after the BATSMAN_STATES value cast from
		// that index. An index with no enum name falls back to its number as the resource name.
		BatsmanAnimationClips = new AnimationClip[54];
		for(int i=0;i<BatsmanAnimationClips.Length;i++){
			
			BatsmanAnimationClips[i] = Resources.Load("AnimationClips/" + (BATSMAN_STATES) i) as AnimationClip;
		}
	}
	
	
	//#####################
	//INIT FIELDING POSITIONS 
	//#####################
	void loadFieldingPositions(){
		
		// Twenty markers, "Fielding - Type1" to "Fielding - Type20", are expected in the scene.
		// Array slot i holds marker i+1, and each marker must be found for its transform to be
		// read.
		FieldingPositions = new Transform[20];
		for(int i=0;i<FieldingPositions.Length;i++){
			FieldingPositions[i] = GameObject.Find("Fielding - Type" + (i+1)).transform;
		}
	}
	
	//#####################
	//INIT FIELDING OBJECTS 
	//#####################
	void loadFielderScripts()
	{
		// The Fielders array is sized to however many objects carry the Fielder_Body tag, and
		// FieldingIndex restarts at 0. A tagged object without a Fielder component leaves null in
		// its slot.
		GameObject[] bodyRefs = GameObject.FindGameObjectsWithTag("Fielder_Body");
		
		FieldingIndex = 0;
		Fielders = new Fielder[bodyRefs.Length];
		
		for(int i=0;i<bodyRefs.Length;i++)
		{
			Fielders[i] = bodyRefs[i].transform.GetComponent<Fielder>();
		}
		bodyRefs=null;
 
	}
	
	//#####################
	//Init Variables 
	//#####################
	void Init(){
            // The weekly tournament and IPL always put the player batting, in batting-only mode,
            // and leave TotalOversToPlay unchanged. Other modes read both values from their
            // DataPrefix keys.
            if (GameManager.SharedInstance.isPlayingWeekly_Tournament || GameManager.SharedInstance.isPlayingIPL)
                {
			
			isPlayerBatting = true;
			isBattingOnly = true;	
			
		}
		else{ 
			 isPlayerBatting = (PlayerPrefs.GetInt(DataPrefix+"isPlayerBatting") == 0) ? false : true;
						
			 TotalOversToPlay = PlayerPrefs.GetInt(DataPrefix+"TotalOversToPlay");
		}
		
	}
 	
	
	//#####################
	//SET TEXTURE FOR TEAMS RUNTIME  
	//#####################
    void setTeamTextures(){
		
		// Init must run first, because isPlayerBatting decides the fielder and runner textures
		// below.
		Init();

		playerMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/Team/" + GameManager.SharedInstance.TEAMS[GameManager.SharedInstance.playerTeamIndex] ) as Texture2D;
		playerPropsMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/Props/" + GameManager.SharedInstance.TEAMS[GameManager.SharedInstance.playerTeamIndex]) as Texture2D;
		PlayerhelmetPropsMaterial.mainTexture = playerPropsMaterial.mainTexture;
		opponentMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/Team/" + GameManager.SharedInstance.TEAMS[GameManager.SharedInstance.opponentTeamIndex]) as Texture2D;
		opponentPropsMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/Props/" + GameManager.SharedInstance.TEAMS[GameManager.SharedInstance.opponentTeamIndex]) as Texture2D;
		OpponenthelmatePropsmaterial.mainTexture = opponentPropsMaterial.mainTexture;
		
		// The side that is not batting fields. When the player bats, the fielders and wicketkeeper
		// helmet get the opponent's textures and the runner gets the player's, and the other way
		// round when the player bowls.
		fielderMaterial.mainTexture = ( isPlayerBatting) ? opponentMaterial.mainTexture : playerMaterial.mainTexture;
		FielderPropsMaterial.mainTexture = ( isPlayerBatting ) ? opponentPropsMaterial.mainTexture : playerPropsMaterial.mainTexture;

		RunnerMaterial.mainTexture = (isPlayerBatting) ? playerMaterial.mainTexture : opponentMaterial.mainTexture;
		RunnerPropsMaterial.mainTexture = (isPlayerBatting) ? playerPropsMaterial.mainTexture : opponentPropsMaterial.mainTexture;
		RunnerHelmateMaterial.mainTexture = RunnerPropsMaterial.mainTexture;
		WicketkeeperHelmateMaterial.mainTexture = FielderPropsMaterial.mainTexture;
	}

	
	//#####################
	//SET TEXTURE FOR FUN MODE RUNTIME  
	//#####################
	void setFunTeamTextures(){
		
		// Fun mode uses fixed textures for both sides instead of the team-indexed ones.
		Init();

		playerMaterial.mainTexture =Resources.Load( "TEXTURES/CricketTeamTextures/FunTex/"+"fun_" + "Player1") as Texture2D;
		playerPropsMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/FunTex/fun_Props") as Texture2D;
		
		opponentMaterial.mainTexture =Resources.Load( "TEXTURES/CricketTeamTextures/FunTex/"+"fun_" +"Player2") as Texture2D;
		// Both sides share one props texture here. The helmet and wicketkeeper materials are not
		// assigned in this method, so they keep their last texture.
		opponentPropsMaterial.mainTexture =Resources.Load("TEXTURES/CricketTeamTextures/FunTex/fun_Props") as Texture2D;
		
		fielderMaterial.mainTexture = ( isPlayerBatting) ? opponentMaterial.mainTexture : playerMaterial.mainTexture;
		FielderPropsMaterial.mainTexture = ( isPlayerBatting ) ? opponentPropsMaterial.mainTexture : playerPropsMaterial.mainTexture;

		RunnerMaterial.mainTexture = (isPlayerBatting) ? playerMaterial.mainTexture : opponentMaterial.mainTexture;
		RunnerPropsMaterial.mainTexture = (isPlayerBatting) ? playerPropsMaterial.mainTexture : opponentPropsMaterial.mainTexture;
		
		
		
	}
	
	
	//#####################
	//SET TEXTURE FOR WEEKLY TOURNAMENT RUNTIME  
	//#####################
    void setWeeklyTournamentTextures()
    {

        // Init sets the player to batting in the weekly tournament, so the fielders below take the
        // red opponent textures and the runner takes the yellow ones.
        Init();
		 playerMaterial.mainTexture = Resources.Load("TEXTURES/CricketTeamTextures/WeeklyTourTex/"+"WeeklyCricket_Yellow") as Texture2D;
        playerPropsMaterial.mainTexture = Resources.Load("TEXTURES/CricketTeamTextures/WeeklyTourTex/weekly_Props_yellow") as Texture2D;
		PlayerhelmetPropsMaterial.mainTexture = playerPropsMaterial.mainTexture;
        opponentMaterial.mainTexture = Resources.Load("TEXTURES/CricketTeamTextures/WeeklyTourTex/"+"WeeklyCricket_Red") as Texture2D;
        opponentPropsMaterial.mainTexture = Resources.Load("TEXTURES/CricketTeamTextures/WeeklyTourTex/weekly_Props_red") as Texture2D;
		OpponenthelmatePropsmaterial.mainTexture = opponentPropsMaterial.mainTexture;
		
        fielderMaterial.mainTexture = (isPlayerBatting) ? opponentMaterial.mainTexture : playerMaterial.mainTexture;
        FielderPropsMaterial.mainTexture = (isPlayerBatting) ? opponentPropsMaterial.mainTexture : playerPropsMaterial.mainTexture;

        RunnerMaterial.mainTexture = (isPlayerBatting) ? playerMaterial.mainTexture : opponentMaterial.mainTexture;
        RunnerPropsMaterial.mainTexture = (isPlayerBatting) ? playerPropsMaterial.mainTexture : opponentPropsMaterial.mainTexture;
		RunnerHelmateMaterial.mainTexture = RunnerPropsMaterial.mainTexture;
		WicketkeeperHelmateMaterial.mainTexture = FielderPropsMaterial.mainTexture;
    }
#endregion	
}
