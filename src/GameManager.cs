/*
 * Runs one round of play. Awake registers the instance, finds the player, camera and score text,
 * and reads whether no-ads was bought. It then starts the game from the saved high score. AddScore
 * counts points and raises difficulty. EndGame stops the music, records a death, saves and reports
 * the score, then runs the ad coroutine and shows the death screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    //Player
    public int scorePoints;
    public int highScore;
    /// <summary>
    /// Set by EndGame and read by ShowDeathScreen, so EndGame must run first.
    /// </summary>
    bool isNewHighScore;

    public bool levelStarted;
    public GameObject player;
    public Camera mainCamera;
    public int difficulty; // percent chance of struct generation per tile
    public GameObject adScreen;
    public GameObject DeathScreen;

    public bool isAllowedToShowAds = true;

    public GameObject deathText;

    public Text scorePointsText;


    //func
    private void Awake()
    {
        if(instance!= null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        mainCamera = Camera.main;
        player = GameObject.FindWithTag("Player");
        scorePointsText = GameObject.FindWithTag("Score").GetComponent<Text>();
        // Purchaser.instance must already exist when this Awake runs.
        isAllowedToShowAds = !Purchaser.instance.IsProductPurchased();
        Init();
    }
    private void Init()
    {
        StartGame();
    }

    private void StartGame()
    {
        difficulty = 20; //should be 20
        scorePoints = 0;
        highScore = SaveManager.instance.highscore;

        if (RandomMaterialGenerator.instance != null)
        {
            RandomMaterialGenerator.instance.GenerateColor();
        }
        
        levelStarted = true;
    }

    public void EndGame()
    {
        MusicManager.instance.StopMusic();
        APIManager.instance.AddDeath();

        // Uses strictly greater, so tying the best score does not count as a new record.
        isNewHighScore = scorePoints > highScore;
        if (isNewHighScore)
        {
            highScore = scorePoints;
        }
        SaveManager.instance.UpdateHighScore(highScore);
        // The leaderboard gets this run's score, while the save gets the best so far.
        APIManager.instance.UpdateHighScore(scorePoints);

        // StartCoroutine runs ShowAd up to its first wait before ShowDeathScreen is called.
        StartCoroutine("ShowAd");
        ShowDeathScreen();
    }

    public void RestartGame()
    {
        LevelManager.RestartLevel();
    }
    #region score
    public void AddScore()
    {
        scorePoints++;
        // For example, 12 points give ceil(2.4) + 20 = 23, and difficulty reaches the cap of 90
        // from 346 points.
        difficulty = Mathf.CeilToInt(scorePoints / 5f) + 20; //this can be probably done some other way, but as difficulty was already working this way I had to make do with it.
        if(difficulty > 90)
        {
            difficulty = 90;
        }
        MusicManager.instance.PlayCoinSound();
        scorePointsText.text = "Score:" + scorePoints;
        // Compares against the high score loaded at start, so the mark appears once this run
        // passes the saved best.
        if (scorePoints > highScore)
        {
            scorePointsText.text += "!";
        }

    }
    #endregion;

    public void ShowDeathScreen()
    {
        deathText.GetComponent<Text>().text = "Score:" + scorePoints;
        // EndGame already copied a new best into highScore, so it notes whether this run beat it.
        if (isNewHighScore)
        {
            deathText.GetComponent<Text>().text += "!"; //if better than highscore, highlight ;D
        }
        DeathScreen.SetActive(true);
        MusicManager.instance.StopMusic();
    }

    IEnumerator ShowAd()
    {
        Debug.Log("TRYING TO SHOW AD");

        if (isAllowedToShowAds && APIManager.instance.isADReady())
        {
            Debug.Log("SUCCESS!");
            adScreen.SetActive(true);
            // The overlay shows for three seconds before the ad. One more second then passes
            // before isShowing is polled every frame until the ad closes.
            yield return new WaitForSeconds(3);
            APIManager.instance.ShowAD();
            yield return new WaitForSeconds(1);
            while (true)
            {
                if (APIManager.instance.isADShowing() == false) break;
                else yield return new WaitForEndOfFrame();
            }
            adScreen.SetActive(false);
        }
        else
        {
            Debug.Log("FAILURE! " + isAllowedToShowAds + APIManager.instance.isADReady());
            yield return null;
        };

    }

}
