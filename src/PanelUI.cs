/*
 * Fills the level panel with the current and next level numbers taken from the saved fakeLevel2
 * value. It also shows one of three world markers as current, with earlier ones open, and eases a
 * progress bar every frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class PanelUI : MonoBehaviour
{
    public Text levelCurrent, levelNext;
    public Image one, two, three, sl;
    public Sprite currentMirok, closedMirok, open;
    public LevelBased lb;
    public Text currentScore;
    private int level;

    void Awake()
    {
        lb = FindObjectOfType<LevelBased>();
        // Done in Awake so LevelBased has its score text before any Start runs; the text must be
        // the panel's third child.
        lb.currentScore = transform.GetChild(2).GetComponent<Text>();
    }

    void Start()
    {
        level = PlayerPrefs.GetInt("fakeLevel2");
        levelCurrent.text = level.ToString();
        level = PlayerPrefs.GetInt("fakeLevel2") + 1;
        levelNext.text = level.ToString();
        // World values other than 0, 1 and 2 leave the sprites as set in the inspector.
        if (PlayerPrefs.GetInt("world") == 0)
        {
            one.sprite = currentMirok;
            two.sprite = closedMirok;
            three.sprite = closedMirok;
        }
        else if (PlayerPrefs.GetInt("world") == 1)
        {
            one.sprite = open;
            two.sprite = currentMirok;
            three.sprite = closedMirok;
        }
        else if (PlayerPrefs.GetInt("world") == 2)
        {
            one.sprite = open;
            two.sprite = open;
            three.sprite = currentMirok;
        }
    }

    private void Update()
    {
        // Eases the bar toward the cleared share, currentBlock / maxBlock.
        sl.fillAmount = Mathf.Lerp(sl.fillAmount, lb.currentBlock / lb.maxBlock, Time.deltaTime * 7);
    }
}
