/*
 * Runs a prize wheel whose result is set in advance by a persistent PlayerPrefs counter. The
 * counter indexes parallel arrays of stop angles and diamond prizes. Spin, and SpinAd after a
 * completed rewarded video, set the target angle and start Update. Update eases the wheel toward
 * four full turns plus that angle, then awards diamonds or a skin, advances the counter and shows
 * the follow-up buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fortune : MonoBehaviour
{
    public Transform rotator;

    /// <summary>
    /// Entry i here pairs with entry i of winRotate; a prize of 0 awards a skin instead of
    /// diamonds.
    /// </summary>
    private int[] priseDiamonds = new int[] { 5, 2, 15, 1, 0, 2, 25, 5 };
    private int[] winRotate = new int[] { 10, 145, -20, 270, 212, 130, 180, 30 };

    public GameObject spinBBtn;

    public GameObject spinAd;

    public GameObject winPanel;
    public GameObject winSkin;

    public GameObject nextUi;
    public GameObject nextRev;
    public GameObject nextBttn;

    public Text gift;

    public float endRotate;
    public float currentRotate;
    bool spin;

    public void Spin()
    {
        spinBBtn.SetActive(false);
        // The counter wraps once it passes the last index; 8 becomes 0.
        if (PlayerPrefs.GetInt("fortune") > winRotate.Length - 1)
        {
            PlayerPrefs.SetInt("fortune", 0);
        }
        endRotate = winRotate[PlayerPrefs.GetInt("fortune")];

        spin = true;
    }

    public void SpinAd()
    {
        if (AdsManager.instance.IsVideoReady())
        {
            VoodooSauce.ShowRewardedVideo((onComplete) =>
            {
                // The reward runs only when the callback reports a completed video. It hides the
                // result panels and resets the wheel before spinning again.
                if (onComplete)
                {
                    spinAd.SetActive(false);
                    winPanel.SetActive(false);
                    winSkin.SetActive(false);
                    if (FindObjectOfType<LevelInfo>().nextSetting)
                    {
                        nextUi.SetActive(false);
                    }
                    else
                    {
                        nextRev.SetActive(false);
                    }
                    nextBttn.SetActive(false);

                    if (PlayerPrefs.GetInt("fortune") > winRotate.Length - 1)
                    {
                        PlayerPrefs.SetInt("fortune", 0);
                    }

                    rotator.rotation = Quaternion.Euler(39, 0, 0);


                    // currentRotate is reset so the new spin starts from angle 0.
                    currentRotate = 0;
                    endRotate = winRotate[PlayerPrefs.GetInt("fortune")];

                    spin = true;
                }
            });
        }
    }
    private void Update()
    {
        if (spin)
        {  
            // Lerp with Time.deltaTime covers a fraction of the remaining gap each frame, so the
            // wheel slows near the target and never reaches it exactly. For endRotate 10, the goal
            // is 1450, and the spin ends above 1448.
            currentRotate = Mathf.Lerp(currentRotate, 1440+endRotate, Time.deltaTime);
            rotator.rotation = Quaternion.Euler(39, 0, -currentRotate);

            if (currentRotate > 1440 + endRotate - 2)
            {
                int value=priseDiamonds[PlayerPrefs.GetInt("fortune")];

                if(value == 0)
                {
                    winSkin.SetActive(true);
                    FindObjectOfType<ShopSystem>().FortuneSkin();
                }
                else
                {
                    winPanel.SetActive(true);
                    gift.text = value.ToString();
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + value);
                }                

                // The counter advances after the award, so the next spin uses the next entry;
                // wrapping happens at the next Spin or SpinAd.
                PlayerPrefs.SetInt("fortune", PlayerPrefs.GetInt("fortune") + 1);
                spinAd.SetActive(true);
                if( FindObjectOfType<LevelInfo>().nextSetting)
                {
                    nextUi.SetActive(true);
                }
                else
                {
                    nextRev.SetActive(true);
                }
                nextBttn.SetActive(true);
                spin = false;
            }
        }
    }
}
