/*
 * Drives the level panel: it shows the current and next level numbers, marks world progress with
 * sprites and fills a bar with the cleared fraction from LevelBased.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BB2 {
    public class PanelUI : MonoBehaviour {
        public Text levelCurrent;
        public Text levelNext;

        public Image one;
        public Image two;
        public Image three;
        public Image sl;

        public Sprite currentMirok;
        public Sprite closedMirok;
        public Sprite open;

        public LevelBased lb;
        public Text currentScore;
        void Awake() {
            lb = FindObjectOfType<LevelBased>();
            // Runs in Awake so LevelBased.Start writes the saved score into this panel's third
            // child; Unity runs a scene's Awake calls before its Start calls.
            lb.currentScore = transform.GetChild(2).GetComponent<Text>();
        }
        void Start() {
            levelCurrent.text = PlayerPrefs.GetInt("fakelevel").ToString();
            levelNext.text = (PlayerPrefs.GetInt("fakelevel") + 1).ToString();
            // Worlds 0 to 2 show earlier worlds open, the current one highlighted and later ones
            // closed; other values leave the sprites unchanged.
            if (PlayerPrefs.GetInt("world") == 0) {
                one.sprite = currentMirok;
                two.sprite = closedMirok;
                three.sprite = closedMirok;
            }
            if(PlayerPrefs.GetInt("world") == 1) {
                one.sprite = open;
                two.sprite = currentMirok;
                three.sprite = closedMirok;
            }
            if(PlayerPrefs.GetInt("world") == 2) {
                one.sprite = open;
                two.sprite = open;
                three.sprite = currentMirok;
            }
        }

        // Update is called once per frame
        void Update() {
            // The bar eases toward the cleared fraction; 10 of 40 blocks targets 0.25.
            sl.fillAmount = Mathf.Lerp(sl.fillAmount, lb.currentBlock/lb.maxBlock, Time.deltaTime * 7);
        }
    }
}
