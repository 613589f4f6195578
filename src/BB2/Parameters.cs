using UnityEngine;
using UnityEngine.UI;

namespace BB2 {
    /// <summary>
    /// Sound and vibration toggles saved in PlayerPrefs as 1 for on and 0 for off, both defaulting
    /// to on.
    /// </summary>
    public class Parameters : MonoBehaviour {

        public Image soundButton;
        public Image vibroButton;
        public Sprite soundOn;
        public Sprite soundOff;
        public Sprite vibroOn;
        public Sprite vibroOff;
        void Start() {
            if (!PlayerPrefs.HasKey("sound")) {
                PlayerPrefs.SetInt("sound", 1);
            }
            if (!PlayerPrefs.HasKey("vibro")) {
                PlayerPrefs.SetInt("vibro", 1);
            }
            if (PlayerPrefs.GetInt("sound")==1) {
                soundButton.sprite = soundOn;
                // The stored setting is copied into Admins.ads at start for other scripts to read.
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
            // SetNativeSize resizes the button to match the new sprite.
            soundButton.SetNativeSize();
            vibroButton.SetNativeSize();
        }
        public void SoundChange() {
            if (PlayerPrefs.GetInt("sound") ==1) {
                // Toggling writes only PlayerPrefs and the icon; Admins.ads.sound keeps its start
                // value until the next Start.
                PlayerPrefs.SetInt("sound", 0);
                soundButton.sprite = soundOff;
            }
            else {
                PlayerPrefs.SetInt("sound", 1);
                soundButton.sprite = soundOn;
            }
            soundButton.SetNativeSize();
        }
        public void VibroChange() {
            if (PlayerPrefs.GetInt("vibro") == 1) {
                // As with sound, Admins.ads.vibro is not updated here, so haptics follow the value
                // read at start.
                PlayerPrefs.SetInt("vibro", 0);
                vibroButton.sprite = vibroOff;
            }
            else {
                PlayerPrefs.SetInt("vibro", 1);
                vibroButton.sprite = vibroOn;
            }
            vibroButton.SetNativeSize();
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
