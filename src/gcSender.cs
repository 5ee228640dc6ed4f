/*
 * Connects the game to Google Play Games through Unity's Social API. It activates the platform
 * once per process, signs the player in, reports the total score and achievements, and caches the
 * top of the leaderboard in static fields for the menu. Start and logInGC both finish with the
 * same two calls, sendScoreToGC then getLeaderboardScores, but only once the local user is
 * authenticated. getLeaderboardScores fills localLeaderboard, leaderboarduserProfiles,
 * localUserScore and localUserName, then asks the menuManager found at startup to redraw. All
 * state is static, so it outlives scene reloads and is shared by every instance.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class gcSender : MonoBehaviour {

    public static menuManager localMenuManager;

    /// <summary>
    /// Static, so platform activation happens only on the first Start in the process, even when the
    /// scene is loaded again.
    /// </summary>
    public static bool isInizialized;

    public static ILeaderboard localLeaderboard;

    public static IUserProfile[] leaderboarduserProfiles;

    public static IScore localUserScore;

    public static string localUserName;

    /// <summary>
    /// Set while a LoadScores request is outstanding, so repeated calls to getLeaderboardScores are
    /// ignored until the callback clears it.
    /// </summary>
    static bool scoreInLoad;

    // Use this for initialization
    void Start() {

        // The menu is looked up each time Start runs, so the static reference follows the current
        // scene's canvas; getLeaderboardScores refreshes the menu only when this reference is not
        // null.
        localMenuManager = GameObject.Find("menuCanvas").GetComponent<menuManager>();

        if (isInizialized == false) {
            isInizialized = true;
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            // Activate the Google Play Games platform
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }

        if (Social.localUser.authenticated == true) {
            // Already signed in, for example after a scene reload, so the stored total is
            // submitted and the cached leaderboard refreshed without prompting.
            sendScoreToGC(globalManager.gameStatistics.totalScore, "YOUR_LEADERBOARD_ID");
            getLeaderboardScores();
        }
    }

    //log in to GC
    public static void logInGC() {
        if (Social.localUser.authenticated == false) {
            // Authentication is asynchronous; the score upload and leaderboard load run only in
            // the success callback, and nothing happens on failure.
            Social.localUser.Authenticate((bool call) => {
                if (call == true) {
                    //send score and load leaderboard
                    sendScoreToGC(globalManager.gameStatistics.totalScore, "YOUR_LEADERBOARD_ID");
                    getLeaderboardScores();
                }
            });
        }
    }

    //send achievement
    public static void sendAchievementToGC(string achievementID) {
        if (Social.localUser.authenticated == true) {
            // A progress of 100 reports the achievement as fully earned; the result is ignored,
            // and nothing is sent when the user is not signed in.
            Social.ReportProgress(achievementID, 100.0f, (bool result) => {
                
            });
        }
    }

    //send score
    public static void sendScoreToGC(int scoreValue, string leaderboardID) {
        if (Social.localUser.authenticated == true) {
            Social.ReportScore(scoreValue, leaderboardID, (bool callbackSendGK) => {

            });
        }
    }

    //show leadebrod GC
    public static void showGCLeaderboard(){
        if (Social.localUser.authenticated == true){
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        } else {
            // When not signed in, this starts sign-in and opens the leaderboard only if sign-in
            // succeeds.
            Social.localUser.Authenticate((bool call) => {
                //if logged in show leaderdoard
                if (call == true){
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                }
            });
        }
    }

    // get the top scores of the leaderboard
    public static void getLeaderboardScores() {
        if (Social.localUser.authenticated == true && scoreInLoad == false) {
            scoreInLoad = true;
            // A fresh leaderboard object replaces the cached one on every load, covering ranks 1
            // to maxLeaderboardRank.
            localLeaderboard = PlayGamesPlatform.Instance.CreateLeaderboard();

            //set leaderboard id
            localLeaderboard.id = "YOUR_LEADERBOARD_ID";

            //define of output count
            localLeaderboard.range = new Range(1, globalManager.maxLeaderboardRank); 

            //load scores output
            localLeaderboard.LoadScores((bool result) => {

                //set array size based on our leaderboard fragment size
                string[] ids = new string[localLeaderboard.scores.Length];

                for (int i = 0; i < localLeaderboard.scores.Length; i++) {
                    ids[i] = localLeaderboard.scores[i].userID; // set fragment to ids array
                }

                // User IDs from the scores are resolved to profiles in a second request whose
                // callback the code below does not wait for; an empty result keeps the profiles
                // from the previous load.
                Social.LoadUsers(ids, (IUserProfile[] userProfiles) => {
                    //check for found something
                    if (userProfiles.Length > 0) {
                        //update local storage
                        leaderboarduserProfiles = userProfiles;
                    }
                });

                //set local user score
                localUserScore = localLeaderboard.localUserScore;

                localUserName = Social.localUser.userName;

                if (localMenuManager != null) {
                    localMenuManager.leaderboardUpdateGlobal();
                }
                // scoreInLoad is cleared only here, so if LoadScores never calls back, no further
                // loads start.
                scoreInLoad = false;
            });
        }
    }
}
