/*
 * Static storage shared by the whole process: start-time strings, a two-slot team array, and
 * string arrays keyed by string.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class TimeTableInfoOfDate{

    public static List<string> MatchStartTime=new List<string>();
    public static string[] matchBetweenTeams=new string[2];
    
    public static Dictionary<string, string[]> TodayMatches = new Dictionary<string, string[]>();
}
