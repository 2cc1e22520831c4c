using UnityEngine;
using UnityEngine.UI;

public class MusicToggleSprite : MonoBehaviour {

    public Sprite musicOnSprite;
    public Sprite musicOffSprite;

    Image img;

    void Awake()
    {
        // img must be fetched before isOn is set, because OnToggleChange uses it.
        img = GetComponentInChildren<Image>();          // image for sprite

        GetComponent<Toggle>().isOn = SaveManager.instance.isMusicOn;       // whether it is on or not based on save manager

        // Setting isOn to an unchanged value raises no event, so this call syncs the sprite
        // directly.
        OnToggleChange(GetComponent<Toggle>().isOn);   // pass through to next method
    }

    public void OnToggleChange(bool isOn)
    {
        
            img.sprite = isOn ? musicOnSprite : musicOffSprite;  // args basically, same as If Statement
        
    }



}
