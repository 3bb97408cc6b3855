/*
 * Holds one shared scoreboard that parsers fill and other code reads. It is created on first
 * access through scoreBoardDatabase or GetScoreBoardDatabase.
 */
using System.Collections.Generic;

public class ScoreBoardDatabase
{
	private static volatile ScoreBoardDatabase _scoreBoardDatabase;
	private static readonly object lockObj = new object();
	private volatile List<BallerScoreBoardData> _TeamBballer;
	
	/// <summary>
	/// Starts every list and the text and result objects empty, so a new instance can be read
	/// before any response arrives.
	/// </summary>
	public  ScoreBoardDatabase ()
	{
		TeamAbatsman=new List<BatsMenScoreBoardData>();
		TeamAballer=new List<BallerScoreBoardData>();
		TeamBbatsman=new List<BatsMenScoreBoardData>();
		TeamBballer=new List<BallerScoreBoardData>();
		teamA_Text=new TeamText();
		teamB_Text=new TeamText();
		result =new Result();
	}
	/// <summary>
	/// The getter creates the instance on first use. Setting it to null makes the next read create
	/// a new empty one.
	/// </summary>
	public static ScoreBoardDatabase scoreBoardDatabase {
		get{ 
			lock(lockObj){
				GetScoreBoardDatabase ();
				return _scoreBoardDatabase;
			}
		}
		set{
			_scoreBoardDatabase = value;
		}
			
	}


	public static ScoreBoardDatabase GetScoreBoardDatabase ()
	{
		lock (lockObj) {
			if (_scoreBoardDatabase == null) {
					lock (lockObj) {
						_scoreBoardDatabase = new ScoreBoardDatabase ();
					}
			}
		}
			return ScoreBoardDatabase._scoreBoardDatabase;
	}


	public string match_status{ 
		get ;
		set ;
	} 

	public string message {
		get;
		set;
	}

	public string TeamA {
		get;
		set;
	}

	public string TeamB {
		get;
		set;
	}

	public List<BatsMenScoreBoardData> TeamAbatsman {
		get;
		set;
	}

	public List<BallerScoreBoardData> TeamAballer {
		get;
		set;
	}

	public List<BatsMenScoreBoardData> TeamBbatsman {
		get;
		set;
	}

	/// <summary>
	/// Unlike the other lists, this one is backed by a volatile field and read under a lock on the
	/// instance.
	/// </summary>
	public List<BallerScoreBoardData> TeamBballer {
		get{
			lock (this) {
				return _TeamBballer;
			}
		}
		set{
			_TeamBballer = value;
		}
	}

	public TeamText teamA_Text{
		get;
		set;
	}

	public TeamText teamB_Text{
		get;
		set;
	}
	public Result result {
		get;
		set;
	}
}
