/*
 * Sets up one object that lasts across scenes and handles Google Play Games sign-in, Unity Ads and
 * leaderboard scores. The first instance survives scene loads and runs Init, and later copies
 * destroy their GameObject. Each death is reported through AddDeath. ShowAD plays an ad only once
 * more than five deaths have built up, then resets the count.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class APIManager : MonoBehaviour
{
    PlayGamesClientConfiguration config;

    public int deathCounter;

    public static APIManager instance;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }

        Advertisement.Initialize("YOUR_ADS_GAME_ID");

        deathCounter = 0;
    }

    public void Init()
    {
        config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .RequestEmail()
                .RequestServerAuthCode(false)
                .RequestIdToken()
                .Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();  
    }

    /// <summary>
    /// Needs both a loaded ad and a count above five, so the sixth recorded death is the first that
    /// qualifies.
    /// </summary>
    public bool isADReady()
    {
        if(Advertisement.IsReady() && deathCounter > 5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void ShowAD()
    {
        if (Advertisement.IsReady() && deathCounter > 5)
        {
            {
                deathCounter = 0;
                Advertisement.Show();
            }
        }
    }

    public bool isADShowing()
    {
        return Advertisement.isShowing;
    }

    public void ShowLeaderboard()
    {

        // Signs in first and opens the leaderboard in the callback without reading the success
        // flag.
        Social.localUser.Authenticate((bool success) => {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_score);
        });
    }

    public void AddDeath()
    {
        deathCounter++;

    }

    public void UpdateHighScore(int score)
    {
        Social.localUser.Authenticate((bool success) => {
            Social.ReportScore(score, GPGSIds.leaderboard_score, (bool scoreSuccess) => {

            });
        });
    }

}
