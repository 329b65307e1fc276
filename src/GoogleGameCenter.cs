/*
 * Wraps Google Play Games sign-in, leaderboards, achievements and score reporting behind static
 * helpers on a scene object that persists across scene loads. Start configures and activates the
 * Play Games platform as Unity's Social.Active, then tries to sign in. Each helper that needs an
 * account checks Social.localUser.authenticated; when not signed in it authenticates first and
 * runs its action in the success callback. Results come back through asynchronous callbacks, so
 * getTopScore fills the shared static topScoreInfo some time after it is called.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using UnityEngine.UI;
public class GoogleGameCenter : MonoBehaviour {

    /// <summary>
    /// Leaderboard id used by the two button handlers; set in the Inspector.
    /// </summary>
    public string leaderboadrId = string.Empty;
    
    private static GoogleGameCenter instance;
    public static TopScore topScoreInfo;
    /// <summary>
    /// Lazily finds the scene's GoogleGameCenter when no Awake has yet set instance, and marks it
    /// to survive scene loads.
    /// </summary>
    public static GoogleGameCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GoogleGameCenter)) as GoogleGameCenter;
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance and destroys any later duplicate's whole GameObject, so only one
    /// object drives Play Games.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
            Destroy(gameObject);
    }

    void Start()
    {
        Debug.Log("Building Player....");
        // Activate must follow InitializeInstance so that Social calls in the static helpers route
        // to Play Games instead of Unity's default platform.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        beginSignIn();


    }
    /// <summary>
    /// Button handler that forwards to the static SubmitScore with the Inspector leaderboard id.
    /// </summary>
    public void OnGPSSubmitScoreClicked(int score)
    {
        SubmitScore( leaderboadrId, score);

    }

    public void OnGPSShowScoreClicked()
    {
        showLeaderboard(leaderboadrId);

    }
	 /// <summary>
	 /// Does nothing when already authenticated; the result is only logged.
	 /// </summary>
	 public static void beginSignIn()
    {
        Debug.Log("Trying to SignIn...");

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                    Debug.Log("Signed In...");
                else
                    Debug.Log("Failed to In...");
            });
        }
    }

    /// <summary>
    /// Any exception, such as the cast failing when Social.Active is not PlayGamesPlatform, is
    /// swallowed, so a failed sign-out is silent.
    /// </summary>
    public static void signOut()
    {
        try
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
       }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Shows the achievements UI only after a successful sign-in; on failure it only logs.
    /// </summary>
    public static void showAcievements()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }

                else
                    Debug.Log("Failed to In...");
            });

        }

        else if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();

        }
    }

	 public static void showLeaderboard(string leaderboardid)
    {


        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
					PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardid);


                }

                else
                    Debug.Log("Failed to In...");
            });

        }

        else if (Social.localUser.authenticated)
        {
             PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardid);


        }
    }
    /// <summary>
    /// Reports 100 percent progress, which fully unlocks the achievement; the outcome callbacks are
    /// empty, so failures are ignored.
    /// </summary>
    public static void unlockAchievement(string achievementID)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ReportProgress(achievementID, 100, (bool succ) =>
                     {

                     });
                }
                else
                    Debug.Log("Failed to In...");
            });

        }

        else if (Social.localUser.authenticated)
        {

            Social.ReportProgress(achievementID, 100, (bool succ) =>
            {

            });

        }
    }
	/// <summary>
	/// Reports the score to the given leaderboard, signing in first if needed; success or failure
	/// of the report is not checked.
	/// </summary>
	public static void SubmitScore(string leaderboardID, int score)
    {
       if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ReportScore(score,leaderboardID, (bool succ) =>
                    {
                    });
                }
                else
                    Debug.Log("Failed to In...");
            });

        }
        else if (Social.localUser.authenticated)
        {

            Social.ReportScore(score, leaderboardID, (bool success) =>
            {

            });
           


        }
    }

    public static bool isSignedIn()
    {
          return Social.localUser.authenticated;
    }


	/// <summary>
	/// Creates topScoreInfo on first use so callers can read it right away; until the load below
	/// finishes they see the TopScore defaults or the last fetched values.
	/// </summary>
	public static void getTopScore(string leaderboardID)
    {
      if (topScoreInfo == null)
        {
            topScoreInfo = new TopScore();
        }
        // Authenticates even when already signed in, and does nothing if sign-in fails.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                var lb = PlayGamesPlatform.Instance.CreateLeaderboard();
                lb.id = leaderboardID;
                lb.timeScope = TimeScope.AllTime;
                lb.userScope = UserScope.Global;
                // All-time global scope, so scores[0] is the overall leaderboard leader.
                lb.LoadScores(ok =>
                {
                    if (ok && lb.scores != null && lb.scores.Length > 0)
                    {
                        // A second async call resolves the leader's user id to a profile for the
                        // display name.
                        Social.LoadUsers(new string[] { lb.scores[0].userID }, (users) =>
                        {
                            string msg = "Leaderboard loading: " + lb.title + " count = " +
                                         lb.scores.Length;
                            IUserProfile userProfile = users[0];
                            IScore score = lb.scores[0];
                            msg += "\n" + score.formattedValue + " by " +
                                   (userProfile != null ? userProfile.userName : "**unk_" + score.userID + "**");
                            Debug.Log(msg);
                            // Falls back to "**unk_" plus the user id when no profile came back,
                            // e.g. "**unk_42**" for id 42.
                            topScoreInfo.name = userProfile != null ? userProfile.userName : "**unk_" + score.userID + "**";
                            topScoreInfo.score = score.value;
					        Debug.Log("Top User Fetched with UserName:::" + topScoreInfo.name + " Having Score:: " + topScoreInfo.score);
                 
                        });

                       
                    }
                    else
                    {
                        Debug.Log("Error retrieving leaderboardi");
                    }

                });

            }
        });
    }

    /// <summary>
    /// Holds the leader's name and score written by getTopScore; the field initialisers are what
    /// callers read before any fetch completes.
    /// </summary>
    public class TopScore
    {

        public string name = "SonGoku";
        public long score = 100;

    }
}
