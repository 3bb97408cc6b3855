/*
 * Reads App42 push notifications and turns reward messages into coin grants. ConstantsForPush
 * holds the App42 and push settings. It also gives a user id that falls back to a fixed name when
 * no login id exists. PushResponse.OnSuccess takes the notification's text and finds the first
 * word naming a reward kind, then the first whole-number word. For a daily reward it adds that
 * number to GameManager's coin total and saves it in PlayerPrefs.
 */
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using System.Collections.Generic;
using UnityEngine;

public class ConstantsForPush
{
    public const String ApiKey = "YOUR_APP42_API_KEY";
    public const String SecretKey = "YOUR_APP42_SECRET_KEY";

    public const String GoogleProjectNo = "YOUR_GOOGLE_PROJECT_NUMBER";
    public const String CallBackMethod = "Success";
    public const String GameObjectName = "PushObject";

    public const String DeviceType = "Android";

    /// <summary>
    /// Uses ConstantUserLogin.Uniqueid when it is neither null nor empty; otherwise returns
    /// "UnregisteredUser".
    /// </summary>
    public static string UserId
    {
        get
        {
            if (ConstantUserLogin.Uniqueid != null && ConstantUserLogin.Uniqueid != string.Empty)
                return ConstantUserLogin.Uniqueid;
            else
                return "UnregisteredUser";
        }
    }
}

public class PushResponse : App42CallBack
{
    private enum RewardType
    {
        None = 0,
        Daily = 1,
        Consecutive = 2,
        Occasional = 3,
        RewardTOEARN = 4,
    };

    /// <summary>
    /// Maps a lookup key to the word searched for in a message; the values, not the keys, are
    /// compared against message words.
    /// </summary>
    static Dictionary<string, string> PushMessageList;
    /// <summary>
    /// Fills the map once per process; Add would throw on a repeated key.
    /// </summary>
    static PushResponse()
    {
        PushMessageList = new Dictionary<string, string>();
        PushMessageList.Add("DailyReward","Daily" );
            PushMessageList.Add("ConsecutiveReward", "Consecutive");
            PushMessageList.Add("OccasionalReward", "Occasional");
            PushMessageList.Add("EarnReward", "Earn");
    }
  

   public void OnSuccess(object response)
    {
        // Any other result type is ignored.
        if (response is PushNotification)
        {
            
            PushNotification pushNotific = (PushNotification)response;

            // Splitting on spaces and '*' makes a marked number such as *50* its own word.
            // Neighbouring separators give empty words, which match nothing.
            string[] words = response.ToString().Split(new char[] { ' ', '*' });

            RewardType pushResponse = RewardType.None;
            // Case-insensitive match. The first word that names a reward kind stops the scan, so
            // "Daily Earn 10" counts as Daily. If no word matches, the kind stays None.
            foreach (string word in words)
            {
                string temp = word.ToUpper();
                if (temp == PushMessageList["DailyReward"].ToUpper())
                {
                    pushResponse = RewardType.Daily;
                    break;
                }
                else if (temp == PushMessageList["ConsecutiveReward"].ToUpper())
                {
                    pushResponse = RewardType.Consecutive;
                    break;
                }
                else if (temp == PushMessageList["OccasionalReward"].ToUpper())
                {
                    pushResponse = RewardType.Occasional;
                    break;
                }
                else if (temp == PushMessageList["EarnReward"].ToUpper())
                {
                    pushResponse = RewardType.RewardTOEARN;
                    break;
                }
                else
                {
                    pushResponse = RewardType.None;
                }
            }

            // Scans again from the start, so the number may come before or after the reward word:
            // "50 daily coins" also grants 50.
            foreach (string num in words)
            {
                int value = 0;
                // Words with a sign such as "-5" or "+5" also parse; decimals such as "2.5" do
                // not.
                if (int.TryParse(num, out value))
                {
                    switch (pushResponse)
                    {
                        
                        case RewardType.Daily:
                            {
                                // Adds the reward to the coin total, and writes it to device
                                // storage so it outlasts a restart.
                                GameManager.SharedInstance.Total_Coins = GameManager.SharedInstance.Total_Coins + value;

                                PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
                                
                                break;
                            }
                        case RewardType.Consecutive:
                            {
                                break;
                            }
                        case RewardType.Occasional:
                            {
                                break;
                            }
                        case RewardType.RewardTOEARN:
                            {
                                break;
                            }
                        default:
                            break;
                    }
                    // Only the first number in the message is used, whatever the reward kind.
                    break;
                }
            }
        }
    }

   public void OnException(Exception e)
    {
           
    }
}
