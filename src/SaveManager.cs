using UnityEngine;

/// <summary>
/// Persistent singleton that keeps the best score and the music setting in PlayerPrefs.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager instance;

    public int highscore;
    public bool isMusicOn = true;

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

            // Music is on when nothing was saved yet.
            highscore = PlayerPrefs.GetInt("highscore", 0);
            isMusicOn = PlayerPrefs.GetInt("music", 1) == 1;
        }
    }

    public void UpdateHighScore(int score)
    {
        highscore = score;
        PlayerPrefs.SetInt("highscore", highscore);
        PlayerPrefs.Save();
    }

    public void UpdateMusic(bool isOn)
    {
        isMusicOn = isOn;
        PlayerPrefs.SetInt("music", isMusicOn ? 1 : 0);
        PlayerPrefs.Save();
    }
}
