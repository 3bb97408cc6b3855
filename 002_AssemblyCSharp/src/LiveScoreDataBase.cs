/*
 * Plain data holders for cricket live-score information. One live score record is shared across
 * the process through sharedInstance. LiveScoreStripDataBase is a strip record with its own shared
 * instance. The rest are row types for batsmen, commentary balls, BallerScoreBoardData and batsman
 * scorecards, team texts and results. Scalar values are all kept as strings, so callers parse any
 * numbers themselves. The strip record is filled by the time-strip response handler, which decodes
 * the server reply and writes into the shared instance.
 */
using System.Collections.Generic;

/// <summary>
/// Live score data base : 
/// This class is object to containe the live score info
/// </summary>
public class LiveScoreDataBase
{
    #region shared instance
    /// <summary>
    /// Created on the first sharedInstance read and then returned by every later read, so fields
    /// written by one caller are seen by all.
    /// </summary>
    private static LiveScoreDataBase _instance;
    private static object lockObject;

    /// <summary>
    /// Private, so sharedInstance is the only way to get a record. Every string starts empty and
    /// both lists start empty, except match_no and message, which start null.
    /// </summary>
    private LiveScoreDataBase()
    {
        match_title = string.Empty;
        match_date = string.Empty;
        teamA = string.Empty;
        teamA_score = string.Empty;
        teamB = string.Empty;
        teamB_score = string.Empty;
        toss_text = string.Empty;
        Total_run = string.Empty;
        on_strike_batsman = string.Empty;
        bottom_text = string.Empty;
        currentBatsMen = new List<LiveBatsmen>();
        BallData = new List<BallDataBase>();
        match_status = string.Empty;
    }

    public static LiveScoreDataBase sharedInstance
    {
        get
        {
            return GetLiveScoreDataBaseInstace();
        }
    }

    private static LiveScoreDataBase GetLiveScoreDataBaseInstace()
    {
        lockObject = new object();
        lock (lockObject)
        {
            if (_instance == null)
            {
                lock (lockObject)
                {
                    _instance = new LiveScoreDataBase();
                }
            }
        }
        return _instance;
    }
    #endregion

    public string match_title { get; set; }

    public string match_date { get; set; }

    public string match_no { get; set; }

    public string teamA { get; set; }

    public string teamA_score { get; set; }

    public string teamB { get; set; }

    public string teamB_score { get; set; }

    public string toss_text { get; set; }

    public string Total_run { get; set; }

    public string on_strike_batsman { get; set; }

    public string bottom_text { get; set; }

	public string match_status{ get; set; }

   public string message { get; set; }

    /// <summary>
    /// Commentary entries in the order callers add them; starts as an empty list, not null, unless
    /// a caller assigns null.
    /// </summary>
    public List<BallDataBase> BallData { get; set; }

    /// <summary>
    /// Current batsmen entries; starts as an empty list.
    /// </summary>
    public List<LiveBatsmen> currentBatsMen { get; set; }


    
}

public class LiveBatsmen
{
    /// <summary>
    /// Starts every field as an empty string, so no field is null after construction.
    /// </summary>
    public LiveBatsmen()
    {
        Name = string.Empty;
        Runs = string.Empty;
        Balls = string.Empty;
        Six = string.Empty;
        Four = string.Empty;
        status = string.Empty;
    }

    public string Name { get; set; }
    public string Runs { get; set; }
    public string Balls { get; set; }
    public string Six { get; set; }
    public string Four { get; set; }
    public string status { get; set; }
}

/// <summary>
/// One commentary line with the over it belongs to; both fields start empty.
/// </summary>
public class BallDataBase
{
    public BallDataBase()
    {
        Overs = string.Empty;
        Commentry = string.Empty;
    }

    public string Overs { get; set; }
    public string Commentry { get; set; }
}

/// <summary>
/// Live score strip data base :  This is the data base to get live score data from json and show in strip / seperate scene
/// </summary>
public class LiveScoreStripDataBase
{
    #region shared instance

    static private LiveScoreStripDataBase _sharedInstance = null;

    /// <summary>
    /// Runs once, before the type is first used, and leaves a fresh record in _sharedInstance; the
    /// temp instance only serves as the lock object.
    /// </summary>
    static LiveScoreStripDataBase()
    {
        LiveScoreStripDataBase temp = new LiveScoreStripDataBase();
        lock (temp)
        {
            if (_sharedInstance == null)
            {
                lock (temp)
                {
                    _sharedInstance = new LiveScoreStripDataBase();
                }
            }
        }
    }

    /// <summary>
    /// The setter lets a caller swap in a whole new record; later readers see the replacement.
    /// </summary>
    public static LiveScoreStripDataBase sharedInstance
    {
        get { return _sharedInstance; }
        set { _sharedInstance = value; }
    }
    #endregion

    /// <summary>
    /// Set by the time-strip handler: the reply's message when match_status is "0", otherwise
    /// strip_title.title when present.
    /// </summary>
    public string title { get; set; }

    public string Current_date { get; set; }

    public string Current_time { get; set; }

	public string match_status{ get; set; }

    public string message { get; set; }

  
}
/// <summary>
/// Bats man score board data.
/// </summary>
public class BatsMenScoreBoardData
{
    /// <summary>
    /// The scorecard, team text and result types have empty constructors, so each string stays null
    /// until filled.
    /// </summary>
    public BatsMenScoreBoardData()
    { }
    public string team{ get; set; }
    public string batsman_name{ get; set; }
    public string batsman_comment{ get; set; }
    public string batsman_runs{ get; set; }
    public string batsman_balls{ get; set; }
    public string batsman_4s{ get; set; }
    public string batsman_6s{ get; set; }
    public string batsman_strike_rate{ get; set; }
    public string batsman_status{ get; set; }
    
}

public class BallerScoreBoardData
{
    public BallerScoreBoardData()
    {}
    public string team{ get; set; }
    public string baller_name{ get; set; }
    public string over{ get; set; }
    public string maiden{ get; set; }
    public string runs{ get; set; }
    public string no_ball{ get; set; }
    public string wide_ball{ get; set; }
    public string runs_per_over{ get; set; }
    public string wicket{ get; set; }
    
}

public class TeamText
{
    public TeamText()
    {}
    public string text_1{ get; set; }
    public string text_2{ get; set; }
    public string text_3{ get; set; }    
}

public class Result
{
    public Result()
    {}
    public string man_of_the_match{ get; set; }
    public string match_result{ get; set; }	
}

public class LoadIPlDATA : UnityEngine.MonoBehaviour
{
    // Use this for initialization
    void Start()
	{
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
