using UnityEngine;
using EazyTools.SoundManager; // Include the Eazy Sound Manager namespace



/// <summary>
/// In this script you can play one or multiple music and sound audio clips. 
/// By default all music and sounds use the global music and sound volume settings default, but this can also be changed
/// </summary>
public class MusicManager : MonoBehaviour {
    /// <summary>
    /// Singleton reference. Awake keeps the first instance, and any later MusicManager destroys its
    /// own GameObject.
    /// </summary>
    public static MusicManager instance;

    public AudioClip[] musicThemes;
    
	public AudioClip coinSound;



    public bool isMusicOn = true;


    void Awake()
    {
        
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    private void Start()
    {
        UpdateMusic();
    }

    /// <summary>
    /// This only ever stops music when the saved setting is off; it never starts playback.
    /// </summary>
    public void UpdateMusic()
    {
        // here there is a connection between save manager and this because there is 1 game throughout project, 
        // so if it was music then next loaded scene would continue to play

        if (!SaveManager.instance.isMusicOn)
        {
            StopMusic();
        }

        this.isMusicOn = SaveManager.instance.isMusicOn;
    }
    /// <summary>
    /// We can simply use this to get the current number of points by using their current score, the more the bigger number
    /// </summary>
    /// <returns></returns>
    int GetCurrentScore()
    {
        return GameManager.instance.scorePoints;
    }
    

    /// <summary>
    /// This is the most interesting method, because it mixes between actual game code (get current score) with 
    /// the plugin that we bought, to play, stop various different music so that our game doesn't sound unat
    /// </summary>
    public void StartPlayMusic()
    {

       
        if (this.isMusicOn)
        {
            int numOfThemes = musicThemes.Length;

            // let us define the cycle of music that we would like to play.. so we have 5 period of music in 1 short game clip
            // we will use this to create mod operation on the score so that we can keep repeating from one period to another
            int numberOfLevels = numOfThemes * 30;

            // With an empty musicThemes array, numberOfLevels is 0 and this modulo throws a
            // divide-by-zero exception.
            int listenScore = GetCurrentScore() % numberOfLevels; 

            int index = 0;
            
            // listenScore is always below numOfThemes * 30, so the break always comes at an index
            // within musicThemes.
            for (int i = 0; i < numberOfLevels; i++)
            {
                // here we will use the manipulated score, to make below method run with the if statements
                // however, this method will not run every time since the score values are not 
                // using it every score.added only for every few scores to keep it consistent
                if (listenScore < (i + 1) * 30)
                {
                    index = SoundManager.PlayMusic(musicThemes[i], 1f, false, true, 0, 0);
                    break;
                }
            }

            // call this method again using this specific time length (thsi is a method from Mono so needs to be written like this so we can program recall after a delay

            Invoke("StartPlayMusic", SoundManager.GetAudio(index).clip.length);

        }
       
    }

    public void StopMusic()
    {
        // This clears the flag, so repeated calls do nothing.
        if (isMusicOn)
        {
            SoundManager.StopAll(0f);
            SoundManager.StopAllMusic(0f);
            isMusicOn = false;
        }
        

    }

	public void PlayCoinSound()
	{
		// The coin sound also follows the music setting.
		if (isMusicOn) 
		{
			SoundManager.PlaySound (coinSound, 0.25f);
		}
	}
} // class 
