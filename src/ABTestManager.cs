/*
 * Routes the player into a game variant at startup. Awake reads the player's cohort from
 * VoodooSauce into the shared static activeCohort. Start then stores a variant number for that
 * cohort under the "v" PlayerPrefs key and loads a scene by build index. The android flag
 * overrides cohort routing, and when beta is set Start loads nothing. The public methods choose a
 * variant by hand, and ActivateTest records a cohort and picks the scene from the stored "v".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ABTestManager : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read it after this scene is unloaded; it is assigned only when
    /// beta is false.
    /// </summary>
    public static Cohort activeCohort;

    public bool beta = true;

    public bool android;

    private void Awake()
    {
        if (!beta)
        {
            activeCohort = Cohort.Base;
            // Base is the fallback when no cohort is returned; a non-null string that names no
            // Cohort member makes Enum.Parse throw.
            if (VoodooSauce.GetPlayerCohort() != null)
            {
                activeCohort = (Cohort)System.Enum.Parse(typeof(Cohort), VoodooSauce.GetPlayerCohort());
            }
        }
    }

    private void Start()
    {
        // This branch is checked first, so when android is set neither beta nor the cohort
        // matters.
        if (android)
        {
            PlayerPrefs.SetInt("v", 11);
            SceneManager.LoadScene(3);
        }
        else if (!beta)
        {
            // Only one cohort can match, so at most one scene load runs. A cohort with no branch
            // here loads nothing, and the current scene stays.
            if (activeCohort == Cohort.OldBase)
            {
                PlayerPrefs.SetInt("v", 12);
                SceneManager.LoadScene(3);
            }
            if (activeCohort == Cohort.Base)
            {
                PlayerPrefs.SetInt("v", 2);
                SceneManager.LoadScene(3);
            }
            if (activeCohort == Cohort.FSTest)
            {
                PlayerPrefs.SetInt("v", 5);
                SceneManager.LoadScene(3);
            }
            if (activeCohort == Cohort.zentetra)
            {
                PlayerPrefs.SetInt("v", 6);
                SceneManager.LoadScene(1);
            }
            if (activeCohort == Cohort.highGravity)
            {
                PlayerPrefs.SetInt("v", 0);
                SceneManager.LoadScene(1);
            }
            // This is the only cohort that also changes the interstitial ad timing before loading
            // its scene.
            if (activeCohort == Cohort.FS60)
            {
                PlayerPrefs.SetInt("v", 12);
                VoodooSauce.SetInterstitialAdsDisplayConditions(60, 60, 3);
                SceneManager.LoadScene(1);
            }
            if (activeCohort == Cohort.mapScene)
            {
                PlayerPrefs.SetInt("v", 22);
                SceneManager.LoadScene(3);
            }
        }
    }

    public void DisableAds()
    {
        VoodooSauce.EnablePremium();
    }

    public void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

    public void ZENTETRA()
    {
        PlayerPrefs.SetInt("v", 6);
        SceneManager.LoadScene(1);
    }
    public void Base()
    {
        PlayerPrefs.SetInt("v", 2);
        SceneManager.LoadScene(3);
    }
    public void MapScene()
    {
        PlayerPrefs.SetInt("v", 22);
        SceneManager.LoadScene(3);
    }
    public void OldBase()
    {
        PlayerPrefs.SetInt("v", 12);
        SceneManager.LoadScene(3);
    }
    public void FSTest()
    {
        PlayerPrefs.SetInt("v", 5);
        SceneManager.LoadScene(3);
    }
    public void HighGravity()
    {
        PlayerPrefs.SetInt("v", 0);
        SceneManager.LoadScene(3);
    }
    public void FS60()
    {
        PlayerPrefs.SetInt("v", 12);
        VoodooSauce.SetInterstitialAdsDisplayConditions(60, 60, 3);
        SceneManager.LoadScene(3);
    }

    public void BB1()
    {
        PlayerPrefs.SetInt("v", 11);
        SceneManager.LoadScene(3);
    }

    public void BB1Big()
    {
        PlayerPrefs.SetInt("v", 8);
        SceneManager.LoadScene(3);
    }

    public void OchoStadard()
    {
        PlayerPrefs.SetInt("v", 7);
        SceneManager.LoadScene(3);
    }

    public void Idle()
    {
        PlayerPrefs.SetInt("v", 9);
        SceneManager.LoadScene(3);
    }

    public void BaseNoAds()
    {
        // GetInt returns 0 for a missing key, so the first call stores 1 and each later call adds
        // one.
        PlayerPrefs.SetInt("FirstTime", PlayerPrefs.GetInt("FirstTime") + 1);
        PlayerPrefs.SetInt("v", 9);
        SceneManager.LoadScene(3);
    }

    public void ZentetraTransition()
    {
        PlayerPrefs.SetInt("v", 10);
        SceneManager.LoadScene(3);
    }

    public void Revolution()
    {
        PlayerPrefs.SetInt("v", 12);
        VoodooSauce.EnablePremium();
        SceneManager.LoadScene(3);
    }

    public void ActivateTest(int testIndex)
    {
        // Index 0 is rejected, and the upper bound comes from the SDK's test list rather than from
        // Cohort; GetName returns null if no Cohort member has this value.
        if (testIndex > 0 && testIndex < VoodooSauce.GetAbTests().Length)
        {
            VoodooSauce.SetPlayerCohort(System.Enum.GetName(typeof(Cohort), testIndex));
            // A stored "v" of 3 loads scene 2 and 1 loads scene 1. Any other value, including a
            // missing key read as 0, loads scene 3.
            if(PlayerPrefs.GetInt("v") == 3)
                SceneManager.LoadScene(2);
            else if (PlayerPrefs.GetInt("v") == 1)
                SceneManager.LoadScene(1);
            else
                SceneManager.LoadScene(3);
        }
    }

    public void ActivateTest(Cohort cohort)
    {
        VoodooSauce.SetPlayerCohort(cohort.ToString());
        if (PlayerPrefs.GetInt("v") == 1)
            SceneManager.LoadScene(1);
        else
            SceneManager.LoadScene(3);
    }
}
