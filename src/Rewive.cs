/*
 * Runs the revive offer after a loss: ShowAd opens the window and starts a six-second timer that
 * closes it and calls LevelBased.PMSStarter. Declining, using a saved premium revive and watching
 * a rewarded video each stop that timer first, so they rely on ShowAd having stored it. A revive
 * clears the lose flag and removes the bombs, either by setting off every BoomBomb in the bb1
 * versions or by destroying Bomb-tagged objects otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BoomBomb = BB2.BoomBomb;

public class Rewive : MonoBehaviour
{
    public GameObject rewiveWindow;
    public GameObject buyRevive;
    public GameObject useRevive;
    public Text txt;
    LevelBased lb;
    Coroutine cor;
    void Start()
    {
        lb = FindObjectOfType<LevelBased>();
        UpdateReviveBttn();
    }

    public void UpdateReviveBttn()
    {
        // The premium revive count lives in PlayerPrefs; with any left, the use button shows the
        // count in place of the buy button.
        if (PlayerPrefs.GetInt("premiumRevive") > 0)
        {
            buyRevive.SetActive(false);
            useRevive.SetActive(true);
            txt.text = PlayerPrefs.GetInt("premiumRevive").ToString();
        }
        else
        {
            buyRevive.SetActive(true);
            useRevive.SetActive(false);
        }
    }

    public void ShowAd()
    {
        rewiveWindow.SetActive(true);
        cor = StartCoroutine(RewTime());
    }
    public void Lose()
    {
        StopCoroutine(cor);
        rewiveWindow.SetActive(false);
        lb.PMSStarter();
    }
    public void BuyRevive()
    {
        // The purchase itself is handled by AdsManager.
        AdsManager.instance.BuyRevives();
    }
    public void UseRevivePremium()
    {
        StopCoroutine(cor);
        rewiveWindow.SetActive(false);
        // The saved count drops by one, e.g. 3 to 2.
        PlayerPrefs.SetInt("premiumRevive", PlayerPrefs.GetInt("premiumRevive") - 1);
        Admins.ads.lose = false;
        if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1)
        {
            
            foreach (BoomBomb bb in FindObjectsOfType<BoomBomb>()) bb.Boom();
        } 
        else
        {
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Bomb"))
            {
                Destroy(g);
            }
        }
    }
    public void ShowAndRevive()
    {
        StopCoroutine(cor);
        rewiveWindow.SetActive(false);

        // The revive happens only if the ad completes; otherwise the loss screen opens.
        VoodooSauce.ShowRewardedVideo((onComplete) =>
        {
            if (onComplete)
            {
                Admins.ads.lose = false;
                if (GameController.gameController.version == Vers.bb1ControldAndLevels || GameController.gameController.version == Vers.bb1)
                {

                    foreach (BoomBomb bb in FindObjectsOfType<BoomBomb>()) bb.Boom();
                }
                else
                {
                    foreach (GameObject g in GameObject.FindGameObjectsWithTag("Bomb"))
                    {
                        Destroy(g);
                    }
                }
            }
            else
            {
                lb.PMSStarter();
            }
        });
    }

    IEnumerator RewTime()
    {
        // Plays the countdown animation on this object alongside the timer.
        GetComponent<Animation>().Play();
        yield return new WaitForSeconds(6);
        rewiveWindow.SetActive(false);
        lb.PMSStarter();
    }

}
