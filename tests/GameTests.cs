/*
 * Drives the hopping game end to end through text commands sent to Game.Do, then checks the player
 * transform, the singleton managers and the one-line summary from Game.ScreenLine. Before every
 * test the constructor deletes the saved preferences file and starts a fresh world, so each test
 * begins at the menu with nothing carried over. Calling NextRun inside a test starts a new run on
 * what the last one saved, which is how the saved best score and music setting are checked. Taps
 * at x 100, 540 and 900 hop left, forward and right.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share one process, so they run one at a time, each on a fresh world with nothing saved.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // With the PlayerPrefs file gone, the new world finds no saved high score, music setting
        // or other preference, so no test depends on the ones run before it.
        File.Delete(PlayerPrefs.path);
        NextRun();
    }

    // A new run of the game: a fresh world that reads what the last one saved.
    static void NextRun()
    {
        Engine.NewWorld();
        Game.Start();
    }

    static void Play(params string[] commands)
    {
        // Every command must be accepted by Game.Do, and the command text is the failure message,
        // so a refused command names itself.
        foreach (var command in commands) Assert.True(Game.Do(command), command);
    }

    /// <summary>
    /// This is evaluated on each access, so it finds the player of whichever world or scene is
    /// current.
    /// </summary>
    static Transform Player => GameObject.FindWithTag("Player").transform;
    static string Screen => Game.ScreenLine();

    // From the first platform, a hop left lands on no platform.
    static void Die() => Play("menu", "tap 100", "wait 1");

    // Two hops reach the crystal; a hop left from there lands on no platform.
    static void DieWithScore1() => Play("menu", "tap 540", "tap 540", "tap 100", "wait 1");

    [Fact]
    public void TheSceneStartsWithTheMenu_AndItsButtonStartsPlay()
    {
        Assert.StartsWith("menu | Score:0", Screen);
        // Input stays off while the menu shows; the menu command removes the Menu object and turns
        // input on.
        Assert.False(InputManager.instance.canGetInput);
        Play("menu");
        Assert.Null(GameObject.Find("Menu"));
        Assert.True(InputManager.instance.canGetInput);
        Assert.Contains("sound: Theme1", Screen);
    }

    [Fact]
    public void TapsHopByScreenThird_OnlyOnceTheMenuIsGone()
    {
        // Before the menu command the tap is ignored and the player stays at the origin. After it,
        // each hop moves 2 units: 540 goes to z 2, 100 goes to x -2 facing yaw -90, and 900 goes
        // back to x 0 facing yaw 90.
        Play("tap 540");
        Assert.Equal(Vector3.zero, Player.position);
        Play("menu", "tap 540");
        Assert.Equal(new Vector3(0, 0, 2), Player.position);
        Play("tap 100");
        Assert.Equal(new Vector3(-2, 0, 2), Player.position);
        Assert.Equal(Quaternion.Euler(0, -90, 0), Player.rotation);
        Play("tap 900");
        Assert.Equal(new Vector3(0, 0, 2), Player.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), Player.rotation);
    }

    [Fact]
    public void SwipesHopAlongTheDominantAxis_AndDownLandsInPlace()
    {
        // (30, 100) is mostly vertical, so it hops forward. In (-100, 60) the horizontal part
        // dominates, so it hops left. The downward swipe (10, -100) lands in place, and the player
        // is still alive a second later.
        Play("menu", "swipe 30 100");
        Assert.Equal(new Vector3(0, 0, 2), Player.position);
        Play("swipe -100 60");
        Assert.Equal(new Vector3(-2, 0, 2), Player.position);
        Play("swipe 10 -100", "wait 1");
        Assert.Equal(new Vector3(-2, 0, 2), Player.position);
        Assert.DoesNotContain("death screen", Screen);
    }

    [Fact]
    public void ACrystalScores_RaisesDifficulty_AndPlaysTheCoin()
    {
        Play("menu", "tap 540", "tap 540");
        Assert.Null(GameObject.Find("Crystal"));
        // On the second forward hop the crystal is collected: its object is gone, the score shows
        // as 1 with a mark, difficulty reads 21 and the coin sound joins the theme.
        Assert.Equal(21, GameManager.instance.difficulty);
        Assert.Contains("Score:1! |", Screen);
        Assert.Contains("sound: Theme1 Coin", Screen);
    }

    [Fact]
    public void HoppingOntoNoPlatformKills_AndTheDeathScreenFollowsASecondLater()
    {
        Play("menu", "tap 100");
        Assert.False(InputManager.instance.canGetInput);
        // Input turns off at once and the player is not at the empty landing spot (-2, 0, 0). The
        // death screen appears only after one more second, with the sound stopped and the death
        // counter at 1.
        Assert.NotEqual(new Vector3(-2, 0, 0), Player.position);
        Assert.DoesNotContain("death screen", Screen);
        Play("wait 1");
        Assert.Contains("death screen Score:0 | sound: none", Screen);
        Assert.Equal(1, APIManager.instance.deathCounter);
    }

    [Fact]
    public void AnEnemyKills()
    {
        // A forward hop followed by a right hop meets an enemy, which ends the run with score 0.
        Play("menu", "tap 540", "tap 900", "wait 1");
        Assert.Contains("death screen Score:0 |", Screen);
    }

    [Fact]
    public void RestartBringsTheMenuBack_AndTheBestScoreLastsBetweenRuns()
    {
        DieWithScore1();
        // Restart resets the score and the player to the origin but keeps highScore at 1. After a
        // new run, a death with score 0 leaves the saved highscore at 1.
        Play("restart");
        Assert.StartsWith("menu | Score:0 | player (0, 0, 0)", Screen);
        Assert.Equal(0, GameManager.instance.scorePoints);
        Assert.Equal(1, GameManager.instance.highScore);

        NextRun();
        Die();
        Assert.Contains("death screen Score:0 |", Screen);
        Assert.Equal(1, SaveManager.instance.highscore);
    }

    [Fact]
    public void TheMusicToggleStopsMusicAndCoin_AndIsSavedBetweenRuns()
    {
        // Music is switched off before scoring, so neither the theme nor the coin plays.
        Play("menu", "music", "tap 540", "tap 540");
        Assert.Contains("Score:1!", Screen);
        Assert.Contains("sound: none | toggle MusicOff", Screen);

        NextRun();
        Play("menu");
        Assert.Contains("sound: none | toggle MusicOff", Screen);
        Play("music");
        Assert.True(SaveManager.instance.isMusicOn);
        Assert.Contains("toggle MusicOn", Screen);
    }

    [Fact]
    public void TheThemeFollowsTheScoreInBandsOf30_WhenTheClipEnds()
    {
        Play("menu");
        // The score is set to 30 directly, yet Theme1 is still playing after 6 seconds; Theme2
        // starts only 2 seconds later, so the track is chosen when a clip ends.
        GameManager.instance.scorePoints = 30;
        Play("wait 6");
        Assert.Contains("sound: Theme1 |", Screen);
        Play("wait 2");
        Assert.Contains("sound: Theme2 |", Screen);
    }

    [Fact]
    public void FromTheSixthDeathAnAdShows_AfterItsNotice()
    {
        // Five deaths, each followed by a restart, show no ad. The sixth shows the notice, the ad
        // plays 3 seconds later, and after 3 more seconds it is over and the counter is back to 0.
        for (int death = 1; death <= 5; death++)
        {
            Die();
            Assert.DoesNotContain("ad notice", Screen);
            Play("restart");
        }
        Die();
        Assert.Contains("ad notice", Screen);
        Assert.DoesNotContain("ad playing", Screen);
        Play("wait 3");
        Assert.Contains("ad notice | ad playing", Screen);
        Play("wait 3");
        Assert.DoesNotContain("ad ", Screen);
        Assert.Equal(0, APIManager.instance.deathCounter);
    }

    [Fact]
    public void NoAdsStaysUnpaid_AndOnceOwnedHidesTheButtonAndTheAds()
    {
        Play("noads");
        Assert.Contains("no-ads button", Screen);

        // The no-ads product is marked owned and the scene reloaded. The button is hidden, and
        // even with the counter set to 5 the next death shows no ad notice.
        UnityPurchasing.owned.Add(Purchaser.productNoAds);
        SceneManager.LoadScene(Game.Scene);
        Engine.Run(0.5f);
        Assert.DoesNotContain("no-ads button", Screen);
        APIManager.instance.deathCounter = 5;
        Die();
        Assert.DoesNotContain("ad notice", Screen);
    }

    [Fact]
    public void TheLeaderboardShowsTheReportedScores()
    {
        DieWithScore1();
        var output = new StringWriter();
        // Console output is captured because the leaderboard command writes the board id and the
        // reported score there.
        Console.SetOut(output);
        Play("leaderboard");
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 1", output.ToString());
    }

    [Fact]
    public void PlayGamesIsSetUpOnce_WhenAPIManagerStarts()
    {
        var platform = PlayGamesPlatform.Instance;
        Assert.NotNull(platform);
        // Social.Active is the Play Games platform, and reloading the scene keeps the same
        // instance.
        Assert.Same(platform, Social.Active);
        SceneManager.LoadScene(Game.Scene);
        Assert.Same(platform, PlayGamesPlatform.Instance);
    }

    [Fact]
    public void TheCameraFollowsSmoothly()
    {
        Play("menu", "tap 540");
        var camera = Camera.main.transform.position;
        // One frame after the hop the camera is still easing toward the player; after 2 seconds it
        // settles at z -4, six units behind the player at z 2.
        Assert.InRange(camera.z, -5.9f, -4.01f);
        Assert.Equal(6, camera.y);
        Play("wait 2");
        Assert.Equal(-4, Camera.main.transform.position.z, 2);
    }

    [Fact]
    public void TheMovingPlatformSpinsAndSlides_WithItsRandomOffsetFixed()
    {
        var platform = GameObject.Find("MovingPlatform").transform;
        var motion = platform.GetComponent<CustomRotationAndMovement>();
        // The random start offset is read once and checked unchanged a second later. Position x
        // follows sin(time + offset), and the yaw turns 90 degrees per second.
        float offset = motion.movement.customStartOffset;
        Play("wait 1");
        Assert.Equal(offset, motion.movement.customStartOffset);
        Assert.Equal(Mathf.Sin(Time.time + offset), platform.position.x, 4);
        Assert.Equal(90 * Time.time, Mathf.Abs(platform.rotation.eulerAngles.y), 1);
    }

    [Fact]
    public void ThePlayerRidesTheMovingPlatform()
    {
        // After four forward hops and a wait, the player sits exactly where the moving platform
        // is. One more forward hop lands at z 10.
        Play("menu", "tap 540", "tap 540", "tap 540", "tap 540", "wait 1");
        Assert.Equal(GameObject.Find("MovingPlatform").transform.position, Player.position);
        Play("tap 540");
        Assert.Equal(new Vector3(0, 0, 10), Player.position);
    }

    [Fact]
    public void TheFallingPlatformFlattensOnTouch_ThenDrops()
    {
        Play("menu", "tap 540", "tap 540", "tap 540");
        var platform = GameObject.Find("FallingPlatform").transform;
        // Landing on the falling platform flattens it to (1.25, 0.125, 1.25) while it stays at y
        // 0; a second later it has dropped below 0.
        Assert.Equal(new Vector3(1.25f, 0.125f, 1.25f), platform.localScale);
        Assert.Equal(0, platform.position.y);
        Play("wait 1");
        Assert.True(platform.position.y < 0);
    }

    [Fact]
    public void HoldingASavesAScreenshot()
    {
        // Old screenshots in the working directory are deleted first, so Single counts only the
        // file written by key A.
        foreach (var file in Directory.GetFiles(".", "screen*.png")) File.Delete(file);
        Play("key A");
        Assert.Single(Directory.GetFiles(".", "screen*.png"));
    }

    [Fact]
    public void EachGameStartColoursTheLevel()
    {
        var first = Game.level.color;
        // Reloading the scene starts a new game, which gives the level a different colour.
        SceneManager.LoadScene(Game.Scene);
        Assert.NotEqual(first, Game.level.color);
    }

    [Fact]
    public void LoadLevelLoadsASceneByName()
    {
        // A registered scene builds a single object. Loading it removes the menu, but the
        // SaveManager object survives the scene change.
        Engine.AddScene("Other", () => new GameObject("Only"));
        LevelManager.LoadLevel("Other");
        Assert.Equal("Other", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Only"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find("SaveManager"));
    }
}
