/*
 * When the reward call succeeds, adds the winner-supporter coins to Initial_coin and stores the
 * sum as both Total_Coins and Initial_coin. Failures are only logged.
 */
using UnityEngine;
using SimpleJSON;
using com.shephertz.app42.paas.sdk.csharp;

public class UserRewardData : App42CallBack {
    public UserRewardData() {
    }
    void App42CallBack.OnSuccess(object response) {
        // The IsIPLRewarded flag limits the credit to once. For example, 100 initial coins plus 50
        // supporter coins saves 150.
        if (!GameManager.IsIPLRewarded) {
            GameManager.IsIPLRewarded = true;
            GameManager.SharedInstance.Total_Coins = PlayerPrefs.GetInt("Initial_coin") + PlayerPrefs.GetInt("CoinToWinnerSupporter");
            PlayerPrefs.SetInt("Initial_coin", GameManager.SharedInstance.Total_Coins);
            Debug.Log("ADDED  ");
        }
    }

    void App42CallBack.OnException(System.Exception ex) {

        Debug.Log("ex" + ex);

    }
}
