/*
 * Keeps the sound and vibration settings. A first run defaults both to on, and Start mirrors the
 * stored values into the button sprites and Admins.ads. The toggle methods flip the saved value
 * and update both places.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BB2 {
    public class Parameters : MonoBehaviour {

        public Image soundButton;
        public Image vibroButton;
        public Sprite soundOn;
        public Sprite soundOff;
        public Sprite vibroOn;
        public Sprite vibroOff;
        void Start() {
            // Defaults are written only when a key is missing, so a saved choice survives
            // restarts.
            if (!PlayerPrefs.HasKey("sound")) {
                PlayerPrefs.SetInt("sound", 1);
            }
            if (!PlayerPrefs.HasKey("vibro")) {
                PlayerPrefs.SetInt("vibro", 1);
            }
            if (PlayerPrefs.GetInt("sound")==1) {
                soundButton.sprite = soundOn;
                // The stored setting is copied into Admins.ads for other scripts to read; the toggles
                // below keep it in step.
                Admins.ads.sound = true;
            }
            else {
                soundButton.sprite = soundOff;
                Admins.ads.sound = false;
            }
            if (PlayerPrefs.GetInt("vibro")==1) {
                vibroButton.sprite = vibroOn;
                Admins.ads.vibro = true;
            }
            else {
                vibroButton.sprite = vibroOff;
                Admins.ads.vibro = false;
            }
            // SetNativeSize makes each image match the dimensions of the sprite it now shows.
            soundButton.SetNativeSize();
            vibroButton.SetNativeSize();
        }
        public void SoundChange() {
            // The toggle reads the saved value, not Admins.ads.sound, so PlayerPrefs decides the
            // new state; any value other than 1 counts as off and becomes 1.
            if (PlayerPrefs.GetInt("sound") ==1) {
                PlayerPrefs.SetInt("sound", 0);
                soundButton.sprite = soundOff;
                Admins.ads.sound = false;
            }
            else {
                PlayerPrefs.SetInt("sound", 1);
                soundButton.sprite = soundOn;
                Admins.ads.sound = true;
            }
            soundButton.SetNativeSize();
        }
        public void VibroChange() {
            // Same scheme for vibration; LevelBased checks Admins.ads.vibro before each haptic
            // call.
            if (PlayerPrefs.GetInt("vibro") == 1) {
                PlayerPrefs.SetInt("vibro", 0);
                vibroButton.sprite = vibroOff;
                Admins.ads.vibro = false;
            }
            else {
                PlayerPrefs.SetInt("vibro", 1);
                vibroButton.sprite = vibroOn;
                Admins.ads.vibro = true;
            }
            vibroButton.SetNativeSize();
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
