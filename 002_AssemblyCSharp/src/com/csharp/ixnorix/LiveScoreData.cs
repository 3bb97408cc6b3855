/*
 * Parses a live score reply into the shared LiveScoreDataBase and LiveScoreStripDataBase
 * instances. OnSucess decodes the JSON and records the match status. When a LiveData block is
 * present, it rebuilds the ball commentary and current batsmen lists from scratch before filling
 * them. Both the success and exception paths set GameManager.isLoadedLiveScoreAPICallerData to
 * false, and a parsing error is logged rather than rethrown.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace com.csharp.ixnorix
{
	public class LiveScoreData : XTPLCallBack
	{
		#region implemented abstract members of XTPLCallBack
		
		public LiveScoreData () {}
		public bool isDone {get;set;}
		public void OnSucess(byte[] result)
		{
			lock (new System.Object()) 
			{
				try {
					// The flag is set to false before any parsing, so it is false even when
					// decoding fails partway through.
					GameManager.isLoadedLiveScoreAPICallerData = false;
					// The reply is UTF-8, so accented names and symbols are kept.
					string response = System.Text.Encoding.UTF8.GetString (result);
					Hashtable hashtable = MiniJSON.jsonDecode(response) as Hashtable;	
					LiveScoreDataBase.sharedInstance.match_status = hashtable.GetObject("match_status") as string;
					Debug.Log("\t LiveScoreDataBase.sharedInstance.match_status "+LiveScoreDataBase.sharedInstance.match_status);
					
					/*
					 * check heather api return has match_status or not if in this case it will donot send 
					 * match_status when match is in proccess so in this case just assing match_status == 1.
					 */
					if(!hashtable.ContainsKey("match_status"))
					{
						// The strip status changes in only two cases: a missing match_status gives
						// "1", and a "0" gives "0". Any other value, such as "2", leaves the
						// strip's previous status in place.
						LiveScoreStripDataBase.sharedInstance.match_status = "1";
					}
					if(LiveScoreDataBase.sharedInstance.match_status == "0")
					{
						LiveScoreStripDataBase.sharedInstance.match_status = "0";
					}
					
					if( hashtable.ContainsKey("LiveData"))
					{
						// New lists replace the old ones, so entries never build up across
						// replies; when a reply has no LiveData, the lists from the last reply are
						// kept.
						LiveScoreDataBase.sharedInstance.BallData = new List<BallDataBase> ();
						LiveScoreDataBase.sharedInstance.currentBatsMen = new List<LiveBatsmen> ();
						Hashtable hashtablelivedata = hashtable["LiveData"] as Hashtable;	
						
						LiveScoreDataBase.sharedInstance.match_title = hashtablelivedata.GetObject("match_title") as string;
						LiveScoreDataBase.sharedInstance.match_date = hashtablelivedata.GetObject("match_date") as string;
						LiveScoreDataBase.sharedInstance.match_no = hashtablelivedata.GetObject("match_no") as string;
						LiveScoreDataBase.sharedInstance.teamA = hashtablelivedata.GetObject("teamA") as string;
						LiveScoreDataBase.sharedInstance.teamA_score = hashtablelivedata.GetObject("teamA_score") as string;
						LiveScoreDataBase.sharedInstance.teamB = hashtablelivedata.GetObject("teamB") as string;
						LiveScoreDataBase.sharedInstance.teamB_score = hashtablelivedata.GetObject("teamB_score") as string;
						LiveScoreDataBase.sharedInstance.toss_text = hashtablelivedata.GetObject("toss_text") as string;
						LiveScoreDataBase.sharedInstance.Total_run = hashtablelivedata.GetObject("Total_run") as string;	
						LiveScoreDataBase.sharedInstance.on_strike_batsman = hashtablelivedata.GetObject("on_strike_batsman") as string;	
						LiveScoreDataBase.sharedInstance.bottom_text = hashtablelivedata.GetObject("bottom_text") as string;	
						
						
						// BallData is read from the top level of the reply, not from LiveData, yet
						// it is only parsed when LiveData is present.
						if( hashtable.ContainsKey("BallData"))
						{
							ArrayList arraylist = hashtable["BallData"] as ArrayList;
							for (int i =0; i< arraylist.Count; i++)
							{
								
								// Entries that are not JSON objects are skipped rather than
								// failing the whole list.
								if (arraylist [i] is Hashtable)
								{
									Hashtable hashtableball =arraylist [i] as Hashtable;
									BallDataBase balldata = new BallDataBase();
									balldata.Overs = hashtableball.GetObject("Overs") as string;
									balldata.Commentry = hashtableball.GetObject("Commentry") as string;
									LiveScoreDataBase.sharedInstance.BallData.Add(balldata);
								}
							}
						}
						
						// Unlike BallData, the batsmen list sits inside the LiveData block.
						if( hashtablelivedata.ContainsKey("Batsmen"))
						{
							ArrayList arraylist = hashtablelivedata["Batsmen"] as ArrayList;
							for (int i =0; i< arraylist.Count; i++)
							{
								
								if (arraylist [i] is Hashtable)
								{
									Hashtable hashbatsmen =arraylist [i] as Hashtable;
									LiveBatsmen batsmendata = new LiveBatsmen();
									batsmendata.Name = hashbatsmen.GetObject("Name") as string;
									batsmendata.Runs = hashbatsmen.GetObject("Runs") as string;
									batsmendata.Balls = hashbatsmen.GetObject("Balls") as string;
									batsmendata.Six = hashbatsmen.GetObject("Six") as string;
									batsmendata.Four = hashbatsmen.GetObject("Four") as string;
									LiveScoreDataBase.sharedInstance.currentBatsMen.Add(batsmendata);
								}
							}
						}
						
					}
					
					
				}
				catch(System.Exception error)
				{
					// Any error stops parsing at that point and leaves every field written before
					// it unchanged.
					Debug.Log(">>>>>>>error"+error);
				}
			}
			
		}
		
		public void OnException(System.Exception e)
		{
			// Sets the loading flag to false on failure, the same as the success path.
			GameManager.isLoadedLiveScoreAPICallerData = false;
			Debug.Log("Exception"+e);
		}
		#endregion
	}
}
