using UnityEngine;

/// <summary>
/// A weekly tournament entry.
/// </summary>
public class RewardDatabase
{
	public static string RewardName;
	public string id;
	public string userName;
	public int rewardRun;
	public string typeOfLogin;
	public Texture2D Pic;
}
