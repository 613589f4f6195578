/*
 * Shows an unlock popup at scene start when the player reaches the level of the next unlock. The
 * saved "unlockS" index points into parallel arrays: level, unlcokName and spriteUnlock, or their
 * "2" counterparts. The revolution version compares against CountDownSystem.stupen and newVers
 * against "fakeLevel2". On a match it fills the popup and moves the index forward by one;
 * otherwise, or on any exception, the popup is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedSystem : MonoBehaviour
{
    public GameObject systema;
    public string[] unlcokName;
    public int[] level;
    public Sprite[] spriteUnlock;

    public string[] unlcokName2;
    public int[] level2;
    public Sprite[] spriteUnlock2;

    public Image currentUnlock;
    public Text whatIsUnlocked;
    public Text levelNextUnlock;

    void Start()
    {
        if (!PlayerPrefs.HasKey("unlockS")) PlayerPrefs.SetInt("unlockS", 0);
        int unlockIndex = PlayerPrefs.GetInt("unlockS");
        // Reading past the last entry throws and lands in the catch, so the popup stays hidden
        // once every unlock has been shown; a missing CountDownSystem also ends up there.
        try
        {
            // In versions other than revolution and newVers, systema is left as it is.
            if (GameController.gameController.version == Vers.revolution)
            {
                if (level[unlockIndex] == FindObjectOfType<CountDownSystem>().stupen && GameController.gameController.version != Vers.bb2)
                {
                    systema.SetActive(true);
                    whatIsUnlocked.text = unlcokName[unlockIndex];
                    currentUnlock.sprite = spriteUnlock[unlockIndex];
                    PlayerPrefs.SetInt("unlockS", unlockIndex + 1);
                }
                else
                {
                    systema.SetActive(false);
                }
            }
            else if (GameController.gameController.version == Vers.newVers)
            {
                if (level2[unlockIndex] == PlayerPrefs.GetInt("fakeLevel2"))
                {
                    systema.SetActive(true);
                    whatIsUnlocked.text = unlcokName2[unlockIndex];
                    currentUnlock.sprite = spriteUnlock2[unlockIndex];
                    PlayerPrefs.SetInt("unlockS", unlockIndex + 1);
                }
                else
                {
                    systema.SetActive(false);
                }
            }
        }
        catch (System.Exception)
        {
            systema.SetActive(false);
        }


    }
    public void Next()
    {
        systema.SetActive(false);
    }
}
