/*
 * Routes scores to Play Games. Init activates it as the Social backend and keeps this object
 * across scene loads. ShowLeaderboard signs the user in if needed, submits the best score stored
 * under PlayerPrefs "record", and opens the leaderboard UI once submission reports back, whether
 * or not it succeeded.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public static class GPGSIds
{
	public const string leaderboard_leaderboard = "LEADERBOARD_ID_PLACEHOLDER";
}

public class Leaderboard : MonoSingleton<Leaderboard> {

    public string leaderboard;

	protected override void Init()
	{
		base.Init();
        PlayGamesPlatform.Activate();
	    DontDestroyOnLoad(this);
	}

	void LoggedIn(bool b){
        if (b)
        {
            int r = PlayerPrefs.GetInt("record", 0);
            if (r > 0)
            {
                Social.ReportScore(r, leaderboard, (bool success) =>
                {
                    Social.ShowLeaderboardUI();
                });
            }
        }

	}

	void LogIn(System.Action<bool> callback)
    {
        try
        {
            Social.localUser.Authenticate(LoggedIn);
        }
        catch (System.Exception)
        {
        }
	}

	public void ShowLeaderboard(){
		if(!Social.localUser.authenticated){
			LogIn(LoggedIn);
		}else{
            int r = PlayerPrefs.GetInt("record", 0);
            // Only a positive record is submitted; without one, the UI is not opened either.
            if (r > 0)
            {
                Social.ReportScore(r, leaderboard, (bool success) =>
                {
                    Social.ShowLeaderboardUI();
                });
            }
		}
	}
}
