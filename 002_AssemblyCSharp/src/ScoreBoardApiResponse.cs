/*
 * Parses a scoreboard JSON response into the shared ScoreBoardDatabase instance and updates the
 * live score strip status. OnSucess decodes the body and sets the match status. When a List object
 * is present, it replaces all four player lists and fills the match result. For each of Team A and
 * Team B that is present, it also fills that team's three text lines, its name and its batsman and
 * baller rows. OnException only logs, and isDone is not changed in this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class ScoreBoardApiResponse : XTPLCallBack
{
	#region implemented abstract members of XTPLCallBack
	/// <summary>
	/// The bytes are decoded as UTF-8 before MiniJSON parses them into a Hashtable; a body that is
	/// not a JSON object leaves the store as it was.
	/// </summary>
	public void OnSucess (byte[] result)	
	{
		object loclock=new object();
		lock(loclock){
		string response=Encoding.UTF8.GetString(result);
		Hashtable hash=MiniJSON.jsonDecode(response) as Hashtable;
		if(hash==null) return;
		// The status is read before the checks below, so a value of "0" also sets the strip status
		// to "0". With no match_status key at all, the strip gets "1" instead.
		ScoreBoardDatabase.scoreBoardDatabase.match_status=hash.GetObject("match_status") as string;
			if(!hash.ContainsKey("match_status"))
				LiveScoreStripDataBase.sharedInstance.match_status="1";
			if (ScoreBoardDatabase.scoreBoardDatabase.match_status=="0") 
				LiveScoreStripDataBase.sharedInstance.match_status="0";
			// Without a List key only the status is updated, and the previous player lists stay as
			// they were.
			if(hash.ContainsKey("List")){
				// Fresh lists are created before any team is read. So a response with List but
				// without Team B leaves Team B's lists empty rather than keeping old rows.
				ScoreBoardDatabase.scoreBoardDatabase.TeamAballer=new List<BallerScoreBoardData>();
				ScoreBoardDatabase.scoreBoardDatabase.TeamAbatsman=new List<BatsMenScoreBoardData>();
				ScoreBoardDatabase.scoreBoardDatabase.TeamBbatsman=new List<BatsMenScoreBoardData>();
				ScoreBoardDatabase.scoreBoardDatabase.TeamBballer=new List<BallerScoreBoardData>();
				Hashtable list=hash["List"] as Hashtable;
				// The result object is read whenever List exists, while each team below is read
				// only when its key is present.
				Hashtable result_hash=list.GetObject("result") as Hashtable ;
				ScoreBoardDatabase.scoreBoardDatabase.result.man_of_the_match=result_hash.GetObject("man_of_the_match") as string;
				ScoreBoardDatabase.scoreBoardDatabase.result.match_result=result_hash.GetObject("match_result") as string;
				// Each team object supplies text_1 to text_3, a name, and optional batsman and
				// baller arrays. Every value is cast with as string, so any JSON value that is not
				// a string is stored as null.
				if(list.ContainsKey("Team A")){
					Hashtable teaminning1_hash=list["Team A"] as Hashtable;
					ScoreBoardDatabase.scoreBoardDatabase.teamA_Text.text_1=teaminning1_hash.GetObject("text_1") as string;
					ScoreBoardDatabase.scoreBoardDatabase.teamA_Text.text_2=teaminning1_hash.GetObject("text_2") as string;
					ScoreBoardDatabase.scoreBoardDatabase.teamA_Text.text_3=teaminning1_hash.GetObject("text_3") as string;
					ScoreBoardDatabase.scoreBoardDatabase.TeamA=teaminning1_hash.GetObject("name") as string;
					if(teaminning1_hash.ContainsKey("batsman")){
						ArrayList batsman=teaminning1_hash["batsman"] as ArrayList;
						// Each array element becomes one BatsMenScoreBoardData appended in array
						// order, so the list keeps the order of the response.
						foreach (object o in batsman){
							BatsMenScoreBoardData battersmandata=new BatsMenScoreBoardData();
							Hashtable batsmanhash=o as Hashtable;
							battersmandata.batsman_4s=batsmanhash.GetObject("batsman_4s") as string;
							battersmandata.batsman_6s=batsmanhash.GetObject("batsman_6s") as string;
							battersmandata.batsman_balls=batsmanhash.GetObject("batsman_balls") as string;
							battersmandata.batsman_comment=batsmanhash.GetObject("batsman_comment") as string;
							battersmandata.batsman_name=batsmanhash.GetObject("batsman_name") as string;
							battersmandata.batsman_runs=batsmanhash.GetObject("batsman_runs") as string;
							battersmandata.batsman_status=batsmanhash.GetObject("batsman_status") as string;
							battersmandata.batsman_strike_rate=batsmanhash.GetObject("batsman_strike_rate") as string;;
							battersmandata.team=batsmanhash.GetObject("team") as string;
							ScoreBoardDatabase.scoreBoardDatabase.TeamAbatsman.Add(battersmandata);
						}
					}
					if(teaminning1_hash.ContainsKey("baller")){
						ArrayList baller=teaminning1_hash["baller"] as ArrayList;
						// Bowling rows map the same way into BallerScoreBoardData, one per
						// element, appended to TeamAballer in order.
						foreach (object o in baller){
							BallerScoreBoardData baller_data=new BallerScoreBoardData();
							Hashtable baller_hash=o as Hashtable;
							baller_data.maiden=baller_hash.GetObject("maiden") as string;
							baller_data.no_ball=baller_hash.GetObject("no_ball") as string;
							baller_data.over=baller_hash.GetObject("over") as string;
							baller_data.runs=baller_hash.GetObject("runs") as string;
							baller_data.runs_per_over=baller_hash.GetObject("runs_per_over") as string;
							baller_data.team=baller_hash.GetObject("team") as string;
							baller_data.wide_ball=baller_hash.GetObject("wide_ball") as string;
							baller_data.baller_name=baller_hash.GetObject("baller_name") as string;
							baller_data.wicket =baller_hash.GetObject("wicket") as string;
							ScoreBoardDatabase.scoreBoardDatabase.TeamAballer.Add(baller_data);
						}
					}
				}
				// Team B is parsed exactly like Team A, into teamB_Text, TeamB, TeamBbatsman and
				// TeamBballer.
				if(list.ContainsKey("Team B")){
					Hashtable teaminning2_hash=list["Team B"] as Hashtable;
					ScoreBoardDatabase.scoreBoardDatabase.teamB_Text.text_1=teaminning2_hash.GetObject("text_1") as string;
					ScoreBoardDatabase.scoreBoardDatabase.teamB_Text.text_2=teaminning2_hash.GetObject("text_2") as string;
					ScoreBoardDatabase.scoreBoardDatabase.teamB_Text.text_3=teaminning2_hash.GetObject("text_3") as string;
					ScoreBoardDatabase.scoreBoardDatabase.TeamB=teaminning2_hash.GetObject("name") as string;
					if(teaminning2_hash.ContainsKey("batsman")){
						ArrayList batsman=teaminning2_hash["batsman"] as ArrayList;
						foreach (object o in batsman){
							BatsMenScoreBoardData battersmandata=new BatsMenScoreBoardData();
							Hashtable batsmanhash=o as Hashtable;
							battersmandata.batsman_4s=batsmanhash.GetObject("batsman_4s") as string;
							battersmandata.batsman_6s=batsmanhash.GetObject("batsman_6s") as string;
							battersmandata.batsman_balls=batsmanhash.GetObject("batsman_balls") as string;
							battersmandata.batsman_comment=batsmanhash.GetObject("batsman_comment") as string;
							battersmandata.batsman_name=batsmanhash.GetObject("batsman_name") as string;
							battersmandata.batsman_runs=batsmanhash.GetObject("batsman_runs") as string;
							battersmandata.batsman_status=batsmanhash.GetObject("batsman_status") as string;
							battersmandata.batsman_strike_rate=batsmanhash.GetObject("batsman_strike_rate") as string;;
							battersmandata.team=batsmanhash.GetObject("team") as string;
							ScoreBoardDatabase.scoreBoardDatabase.TeamBbatsman.Add(battersmandata);
						}
					}
					if(teaminning2_hash.ContainsKey("baller")){
						ArrayList baller=teaminning2_hash["baller"] as ArrayList;
						foreach (object o in baller){
							BallerScoreBoardData baller_data=new BallerScoreBoardData();
							Hashtable baller_hash=o as Hashtable;
							baller_data.maiden=baller_hash.GetObject("maiden") as string;
							baller_data.no_ball=baller_hash.GetObject("no_ball") as string;
							baller_data.over=baller_hash.GetObject("over") as string;
							baller_data.runs=baller_hash.GetObject("runs") as string;
							baller_data.runs_per_over=baller_hash.GetObject("runs_per_over") as string;
							baller_data.team=baller_hash.GetObject("team") as string;
							baller_data.wide_ball=baller_hash.GetObject("wide_ball") as string;
							baller_data.baller_name=baller_hash.GetObject("baller_name") as string;
							baller_data.wicket =baller_hash.GetObject("wicket") as string;
							ScoreBoardDatabase.scoreBoardDatabase.TeamBballer.Add(baller_data);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Logs a fixed word; the exception's own message is not written out.
	/// </summary>
	public void OnException (Exception e)
	{
		Debug.Log("Exception");
	}

	/// <summary>
	/// Part of the callback interface; nothing in this class sets it.
	/// </summary>
	public bool isDone {
		get;
		set;
	}
	#endregion

}
