/*
 * Keeps the sound and vibration settings: each is saved in PlayerPrefs as 1 or 0, shown by a
 * button sprite and mirrored into the Admins.ads flags. Start writes 1 for any setting not yet
 * saved and applies the saved values. The two Change methods are button handlers that flip one
 * setting each.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Parameters : MonoBehaviour
{
    public Image soundButton, vibroButton;
     public Sprite soundOn, soundOff, vibroOn, vibroOff;
    void Start()
    {
        // Missing keys default to on, so the first launch has sound and vibration.
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        if (!PlayerPrefs.HasKey("vibro"))
        {
            PlayerPrefs.SetInt("vibro", 1);
        }
        // The toggles below keep these Admins.ads flags in step with the saved values.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            soundButton.sprite = soundOn;
            Admins.ads.sound = true;
        }
        else
        {
            soundButton.sprite = soundOff;
            Admins.ads.sound = false;
        }
        if (PlayerPrefs.GetInt("vibro") == 1)
        {
            vibroButton.sprite = vibroOn;
            Admins.ads.vibro = true;
        }
        else
        {
            vibroButton.sprite = vibroOff;
            Admins.ads.vibro = false;
        }
        soundButton.SetNativeSize();
        vibroButton.SetNativeSize();
    }

    public void SoundChange()
    {
        // Any saved value other than 1 counts as off, so a press turns it to 1.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
            soundButton.sprite = soundOff;
            Admins.ads.sound = false;
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
            soundButton.sprite = soundOn;
            Admins.ads.sound = true;
        }
        // The two sprites can differ in size, so the image is resized to the new one.
        soundButton.SetNativeSize();
    }

    public void VibroChange()
    {
        if (PlayerPrefs.GetInt("vibro") == 1)
        {
            PlayerPrefs.SetInt("vibro", 0);
            vibroButton.sprite = vibroOff;
            Admins.ads.vibro = false;
        }
        else
        {
            PlayerPrefs.SetInt("vibro", 1);
            vibroButton.sprite = vibroOn;
            Admins.ads.vibro = true;
        }
        vibroButton.SetNativeSize();
    }

    void Update()
    {
        
    }

   
}
