/*
 * Two property bags describe a player's state in the IPL tournament: login type, registered teams,
 * reward and registration flags, daily runs, power-ups, and the saved over, wicket and ball counts
 * of a match in progress. PlayerDataIPL also carries a Texture2D picture and total runs.
 * PlayerDataIPLWithoutImage has the same fields apart from those two, and its constructor fills
 * them with defaults. Both expose count as a constant 1.
 */
using UnityEngine;
using System.Collections;

public class PlayerDataIPL
{
    /// <summary>
    /// Only the ball-type list is created here. Strings stay null and numbers and flags stay zero
    /// or false until they are set.
    /// </summary>
    public PlayerDataIPL()
    {
        IPLBallsTypeList = new ArrayList();
    }
    public string id { get; set; }

    public bool isPlayedCurrentT20 { get; set; } // tells the status of the player whether player played or not in the tournament.

    public int dailyRuns { get; set; } //tells the current IPL runs status 

    // for login as facebook
    public string registeredTeam { get; set; }

    public string typeOfLogin { get; set; }

    public string previousDayRegisteredTeam { get; set; }

    public bool isUserGetReward { get; set; }

    public bool isUserRegistered { get; set; }

    public string userName { get; set; }

    public Texture2D userPic { get; set; }

    public int iplPowerUps { get; set; }

    public int totalIplRun { get; set; }

    /// <summary>
    /// Always returns 1 and has no setter, whatever the other fields hold.
    /// </summary>
    public int count
    {
        get
        {
            return 1;
        }
    }

    public int IPLNoOfOversDoneSET { get; set; }
    
    public int IPLWicketCount { get; set; }

    public int IPLWicketCountSET { get; set; }

    public int IPLNoOfOversDone { get; set; }

    public int IPLgoodBallCnt { get; set; }

    public int IPLNoOfBallsThrown { get; set; }

    public int IPLisShowGameSaveDataPopup { get; set; }

    public ArrayList IPLBallsTypeList { get; set; }

    public int IPLTotalGameExtrasSET { get; set; }

    /// <summary>
    /// Stored separately from IPLBallsTypeList, so it does not change when the list changes.
    /// </summary>
    public int IPLBallsTypeListCount { get; set; }

    public int SelectedGroup { get; set; }

    public int isTodayMatchLogin { get; set; }

}

public class PlayerDataIPLWithoutImage
{
    /// <summary>
    /// Strings default to "a" and counts to 0, while id and registeredTeam stay null and
    /// isTodayMatchLogin stays 0. The ball-type list starts empty rather than null.
    /// </summary>
    public PlayerDataIPLWithoutImage()
    {
        IPLBallsTypeList = new ArrayList();
        isPlayedCurrentT20 = false;
        dailyRuns = 0;
        typeOfLogin = "a";
        previousDayRegisteredTeam = "a";
        isUserGetReward = false;
        isUserRegistered = false;
        userName = "a";
        iplPowerUps = 0;
        IPLWicketCount = 0;
        IPLWicketCountSET = 0;
        IPLNoOfOversDone = 0;
        IPLgoodBallCnt = 0;
        IPLNoOfBallsThrown = 0;
        IPLisShowGameSaveDataPopup = 0;
        IPLNoOfOversDoneSET = 0;
        IPLTotalGameExtrasSET = 0;
        IPLBallsTypeListCount = 0;
        SelectedGroup = 0;
    }
    public string id { get; set; }

    public bool isPlayedCurrentT20 { get; set; } // tells the status of the player whether player played or not in the tournament.

    public int dailyRuns { get; set; } //tells the current IPL runs status 

    // for login as facebook
    public string registeredTeam { get; set; }
    
    public string typeOfLogin { get; set; }
    
    public string previousDayRegisteredTeam { get; set; }
    
    public bool isUserGetReward { get; set; }
    
    public bool isUserRegistered { get; set; }
    
    public string userName { get; set; }

    public int count
    {
        get
        {
            return 1;
        }
    }

    public int iplPowerUps { get; set; }

    public int IPLWicketCount { get; set; }

    public int IPLWicketCountSET { get; set; }

    public int IPLNoOfOversDone { get; set; }

    public int IPLgoodBallCnt { get; set; }

    public int IPLNoOfBallsThrown { get; set; }

    public int IPLisShowGameSaveDataPopup { get; set; }

    public int IPLNoOfOversDoneSET { get; set; }

    public ArrayList IPLBallsTypeList { get; set; }

    public int IPLTotalGameExtrasSET { get; set; }

    public int IPLBallsTypeListCount { get; set; }

    public int SelectedGroup { get; set; }
    
    public int isTodayMatchLogin { get; set; }
}
