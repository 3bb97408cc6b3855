/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind Unity's Social API, on a
 * single object that persists across scene loads. Start activates the Play Games platform, and the
 * casts of Social.Active in Logout and the leaderboard methods rely on that. Most calls return
 * early when the local user is not authenticated. A successful Login can go straight on to the
 * leaderboard through GPGSMediator or to the achievements screen.
 */
using UnityEngine;
using System;
using GooglePlayGames;


namespace CyvoTro.GooglePlayGameServices
{
    /// <summary>
    /// Class For Integration with google play Game Services  
    /// </summary>
    public class GPGSAdapter : MonoBehaviour
    {


        private static GPGSAdapter sInstance;

        private static Action<bool> loginCallback;

        private static Action<bool> logoutCallback;



        /// <summary>
        /// Finds an existing object but never creates one, so it returns null when none is in the
        /// scene.
        /// </summary>
        public static GPGSAdapter Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = GameObject.FindObjectOfType<GPGSAdapter>();
                    if (sInstance != null) DontDestroyOnLoad(sInstance.gameObject);
                }
                return sInstance;
            }
        }


        void Awake()
        {
            // Keeps the first instance; a duplicate destroys its GameObject and returns.
            if (sInstance != null)
            {
                if (this != sInstance) { Destroy(gameObject); return; }
            }
            else { sInstance = this; DontDestroyOnLoad(this); }
        }

        void Start()
        {

            // Makes PlayGamesPlatform the active Social platform; the PlayGamesPlatform casts
            // below need this to have run.
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        void Update()
        {
        }

        public bool Authenicated
        {
            get { return Social.localUser.authenticated; }
        }

        /// <summary>
        /// Does nothing when the user is already signed in, so neither flag has any effect then. On
        /// success, methodCallback opens the leaderboard through GPGSMediator and methodCalled
        /// opens achievements, and both can fire.
        /// </summary>
        public void Login(bool methodCallback, bool methodCalled)
        {
            if (!this.Authenicated)
            {
                Social.localUser.Authenticate((bool success_) =>
                {
                    Debug.Log("---- Authenticate: " + success_);
                    if (success_ && methodCallback) { GPGSMediator.Instance.ShowLeaderBoard(); }
                    if (success_ && methodCalled) { Social.ShowAchievementsUI(); }
                });
            }
        }

        public void Logout()
        {
            if (Authenicated)
            {

                ((PlayGamesPlatform)Social.Active).SignOut();
            }
        }



        public void ShowLeaderboardsUI()
        {
            if (!this.Authenicated) { return; }
            Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// Opens one leaderboard by id through the Play Games cast, whereas ShowLeaderboardsUI
        /// opens Unity's default leaderboard view.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId_)
        {
            if (!this.Authenicated) { return; }
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId_);
        }

        /// <summary>
        /// Unlike the methods around it, this one has no authentication check.
        /// </summary>
        public void SetDefaultLeaderboardForUI(string leaderboardId_)
        {
            ((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(leaderboardId_);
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
            // Reporting 100 percent progress unlocks the achievement outright; the result is only
            // logged.
            Social.ReportProgress(achievementId_, 100.00d, (bool success_) =>
            {
                Debug.Log("---- Report Progress: " + success_);
            });
        }
    }


}
