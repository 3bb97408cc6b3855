using UnityEngine;
/**
 * This is the interface if any user get the reward 
 */
public interface IReward
{
		 int RewardCoins
		{
			get;
			set;
		}
	
	
		 string RewardDescription 
		{
			get;
			set;
		}
		 string RewardName
		{
			get;
			set;
		}
	
		 Texture2D RewardPic
		{
			set;
			get;
		}
	
		 string ServerAddressOfRewardImage 
		{
			get;
			set;
		}
	
		 string RewardUserName
		{
			get;
			set;
		}
	
		 /// <summary>
		 /// Days left is kept as a string, so callers format and parse it themselves.
		 /// </summary>
		 string DaysLefttoGetReward
		{
			get;
			set;
		}
}
