/*
 * Forwards menu button presses to the shared manager instances, and hides the no-ads button once
 * that purchase is recorded.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    public GameObject noadsButton;

    private void Start()
    {
        if(Purchaser.instance.IsProductPurchased())
        {
            noadsButton.SetActive(false);
        }
       
    }

    public void MusicToggle(bool isOn)
    {
        SaveManager.instance.UpdateMusic(isOn);
        MusicManager.instance.UpdateMusic();
    }

    public void ShowLeaderboard()
    {
        APIManager.instance.ShowLeaderboard();
    }

    public void BuyNoAds()
    {
        Purchaser.instance.BuyNoAds();
        // If the purchase is not yet recorded at this point, the button stays visible until Start
        // runs again.
        if (Purchaser.instance.IsProductPurchased())
        {
            noadsButton.SetActive(false);
        }

    }

    public void OnMenuButtonPress()
    {
        InputManager.instance.canGetInput = true;
        // GameObject.Find only finds active objects, so this relies on the menu still being shown.
        GameObject.Find("Menu").SetActive(false);

        if (MusicManager.instance != null)
        {
            MusicManager.instance.StartPlayMusic();
        }
    }

    public void OnRestartButton()
    {
        GameManager.instance.RestartGame();
    }

}
