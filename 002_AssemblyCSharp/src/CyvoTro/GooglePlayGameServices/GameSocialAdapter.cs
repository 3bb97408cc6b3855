/*
 * Gives game code one entry point for sign-in, leaderboards and achievements. Sign-in, sign-out
 * and single-leaderboard display are forwarded to GPGSAdapter, while scores, achievements and the
 * default leaderboard view go to Unity's Social API directly. The Instance getter creates this
 * object when none exists, but the GPGSAdapter it forwards to must already be in the scene,
 * because that adapter's getter never creates one.
 */
using System;
using UnityEngine;


namespace CyvoTro.GooglePlayGameServices
{
    /// <summary>
    /// Class for apple game center (IOS) and google play services (Android) implementation 
    /// </summary>
    public class GameSocialAdapter : MonoBehaviour
    {


        private static GameSocialAdapter sInstance;

        private static Action<bool> loginCallback;

        private static Action<bool> logoutCallback;


        public static GameSocialAdapter Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = GameObject.FindObjectOfType<GameSocialAdapter>();
                    // When none is found, a new object gets the component. AddComponent runs Awake
                    // at once, which sets sInstance, so the return below yields the new instance.
                    if (sInstance == null)
                    {
                        GameObject adapter = new GameObject("GameSocialAdapter");
                        adapter.AddComponent<GameSocialAdapter>();
                    }
                    else
                    {
                        // A found instance is made persistent here; a created one becomes
                        // persistent in its own Awake.
                        DontDestroyOnLoad(sInstance.gameObject);
                    }
                }
                return sInstance;
            }
        }

        void Awake()
        {
            if (sInstance != null)
            {
                // Keeps the first instance; a duplicate destroys its GameObject and returns.
                if (this != sInstance) { Destroy(gameObject); return; }
            }
            else { sInstance = this; DontDestroyOnLoad(this); }
        }

        public bool Authenicated
        {
            // Reads the state through GPGSAdapter, so both adapters report the same
            // Social.localUser.
            get { return GPGSAdapter.Instance.Authenicated; }
        }

        public void Login(bool mathodCallback, bool methodCalled)
        {
            // The flags pass through unchanged; GPGSAdapter.Login decides what each one does on
            // success.
            GPGSAdapter.Instance.Login(mathodCallback, methodCalled);
        }

        public void Logout()
        {
            // Checked here and again inside GPGSAdapter.Logout.
            if (Authenicated)
            {
                GPGSAdapter.Instance.Logout();
            }
        }

        public void ShowLeaderboardsUI()
        {
            if (!this.Authenicated) { return; }
            // Calls Social directly instead of going through GPGSAdapter.
            Social.ShowLeaderboardUI();
        }

        public void ShowLeaderboardUI(string leaderboardId_)
        {
            // The authentication check happens inside GPGSAdapter.
            GPGSAdapter.Instance.ShowLeaderboardUI(leaderboardId_);
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId_)
        {
            GPGSAdapter.Instance.SetDefaultLeaderboardForUI(leaderboardId_);
        }

        public void SubmitLeaderboardScore(string leaderboardId_, long score_)
        {
            if (!this.Authenicated) { return; }
            Social.ReportScore(score_, leaderboardId_, (bool success_) =>
            {
                Debug.Log("---- ReportScore: " + success_);
            });
        }



        public void ShowAchievementsUI()
        {
            if (!this.Authenicated) { return; }
            Social.ShowAchievementsUI();
        }

        public void UnlockAchievement(string achievementId_)
        {
            if (!this.Authenicated) { return; }
            // Reporting full progress of 100 unlocks the achievement.
            Social.ReportProgress(achievementId_, 100.00d, (bool success_) =>
            {
                Debug.Log("---- Report Progress: " + success_);
            });
        }



    }
}
