/*
 * Holds one leaderboard entry (id, name, matches, runs, picture, team), starting empty, zero or
 * null.
 */
using UnityEngine;

public class LeaderBoardData
{
	public string id;
	public string name;
	public int matchNo;
	public Texture2D Pic;
	public int runs;
	public string TeamSupport;
	
	public LeaderBoardData()
	{
		id = string.Empty;
		name = string.Empty;
		matchNo = 0;
		Pic = null;
		runs = 0;
		TeamSupport = string.Empty;
	}

}
