/*
 * Reloads the active scene by name, or loads a scene given by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LevelManager
{
    public static void RestartLevel()
    {
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

    public static void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }
}
