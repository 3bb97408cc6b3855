/*
 * Decodes a map-reduce storage response with MiniJSON, walks app42, response, storage and jsonDoc,
 * and copies each document's _id and value into static tables picked by the request type. Daily
 * runs go per team and are also summed into totalTournamentScore; supporter counts go to their own
 * table. Nothing here clears the tables or the total, so each call adds to earlier results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ParserHelper  {
	private ParserHelper ()
	{
		
	}
	public static Dictionary<string,double> DataOfSuppoterCount=new Dictionary<string, double>();
	public static double totalTournamentScore=0;
	public static Dictionary<string,double>DataOfDailyRunsForTeam=new Dictionary<string, double>();
	/// <summary>
	/// It'll give a parsed version of result
	/// </summary>
	/// <param name="response">The map-reduce response.</param>
	/// <param name="mapReduceType">Map reduce type.</param>
	public static void GetParse(object response ,GameManager.TypeOfMapReduceRequest mapReduceType)
	{
		try{	
			Hashtable stateInfo = MiniJSON.jsonDecode(response.ToString()) as Hashtable;
			if(stateInfo.ContainsKey("app42")){
				stateInfo=stateInfo["app42"] as Hashtable;
				if(stateInfo.ContainsKey("response")){
					stateInfo=stateInfo["response"] as Hashtable;
					if(stateInfo.ContainsKey("storage")){
						stateInfo=stateInfo["storage"] as Hashtable;
						if(stateInfo.ContainsKey("jsonDoc")){
							ArrayList jsonDocArr =stateInfo["jsonDoc"] as ArrayList;
							foreach(var jsonObj in jsonDocArr) {	
								Hashtable istateInfo = jsonObj as Hashtable;
								if(istateInfo.ContainsKey("_id")&&istateInfo.ContainsKey("value")){
								switch (mapReduceType) {
								case GameManager.TypeOfMapReduceRequest.TOTALDAILYRUNS :	
									// Add runs before the sum, so an _id already in the table
									// throws before its value is counted. That throw, a missing
									// level, or a value that isn't a boxed double ends the loop in
									// the empty catch and keeps the entries already added.
									DataOfDailyRunsForTeam.Add (istateInfo ["_id"] as string, (System.Double)istateInfo ["value"]);
									totalTournamentScore = totalTournamentScore + (System.Double)istateInfo ["value"];
									break;
								case GameManager.TypeOfMapReduceRequest.TOTALSUPPORTER:
									DataOfSuppoterCount.Add (istateInfo ["_id"] as string, (System.Double)istateInfo ["value"]);
									break;
								}
								}
							}
						}
					}
				}
			}	
		}
		catch(System.Exception){
		}	
	}
}
