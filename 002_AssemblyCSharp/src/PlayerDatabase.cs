using UnityEngine;

/// <summary>
/// A player's document; numbers are strings, sortRuns is the runs as a number for the server's sort.
/// </summary>
public class PlayerDatabase
{
	public string id;
	public string Usename;
	public string coins;
	public string runs;
	public string typeOfLogin;
	public string levels;
	public string powerUps;
	public string weeklyPowerUps;
	public int sortRuns;
	public Texture2D userPic;
}
