/*
 * Connects the game to VoodooSauce for banners, interstitials, rewarded videos and in-app
 * purchases. Awake registers this object as the purchase delegate, so results arrive in
 * OnPurchaseComplete and OnPurchaseFailure. Each Buy method clears isPurch before requesting a
 * product. OnPurchaseComplete then grants the matching reward through PlayerPrefs, ShopSystem or
 * Rewive and refreshes the crystal text on Admins.ads. Interstitials go through ShowInterstitial,
 * which isCanShow can hold back until the static time count reaches 90 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using VoodooSauceInternal;

public class AdsManager : MonoBehaviour, IPurchaseDelegate
{
    public static AdsManager instance;


    public static string productIDNoAds = "com.lantavik.blocksbuster.noads";
    public static string productIDRevive = "com.lantavik.blocksbuster.revives";
    /// <summary>
    /// These ids double as PlayerPrefs keys set to 1 when a hole is bought; BuyHole indexes the
    /// array with ids 0 to 7.
    /// </summary>
    public static string[] productIDHoles = { 
        "com.lantavik.blocksbuster.hole1",
    "com.lantavik.blocksbuster.hole2",
    "com.lantavik.blocksbuster.hole3",
    "com.lantavik.blocksbuster.hole4",
    "com.lantavik.blocksbuster.hole5",
    "com.lantavik.blocksbuster.hole6",
    "com.lantavik.blocksbuster.hole7",  
        "com.lantavik.blocksbuster.hole8"};

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private bool isPurchaseInProgress = false;
    private bool isCanShow = true;
    /// <summary>
    /// Static guard: OnPurchaseComplete grants a reward only while it is false, and every Buy
    /// method resets it, so a second completion without a new Buy call grants nothing.
    /// </summary>
    private static bool isPurch;
    public List<GameObject> buttonNoADS;
    /// <summary>
    /// Seconds counted by Update while isCanShow is false, until the count reaches 90; it is
    /// static, so the count carries across scene loads.
    /// </summary>
    static float time;
    /// <summary>
    /// Product id and 1-based shape number from the last BuyHole call; OnPurchaseComplete matches
    /// the completed product against hole.
    /// </summary>
    string hole;
    int cashId;
    /// <summary>
    /// Passed to ShowBanner as it stands when Start runs; with no subscriber that value is null.
    /// </summary>
    public static event Action<float> MyBannerDisplayedCallback;


    void Awake()
    {
        instance = this;

        VoodooSauce.RegisterPurchaseDelegate(this);

        // Any stored "NoAds" key turns premium on at each launch.
        if(PlayerPrefs.HasKey("NoAds")){
            VoodooSauce.EnablePremium();
        }

        

    }

    void Start()
    {
        // Interstitials are held back only when FirstTime is below 2 and the stored "v" is 9. With
        // time already at 30 from an earlier scene, Update lifts the hold 60 seconds later.
        if(PlayerPrefs.GetInt("FirstTime") < 2 && PlayerPrefs.GetInt("v") == 9)
        {
            if(time < 90f)
            {
                isCanShow = false;
            }
            else
            {
                isCanShow = true;
            }
        }
        try
        {
            // Build indexes 1 and 3 hide the single "BUYNOADS" object for premium users, and index
            // 2 hides each button in buttonNoADS. If GameObject.Find returns null, SetActive
            // throws and the catch only logs it.
            if (SceneManager.GetActiveScene().buildIndex == 1 || SceneManager.GetActiveScene().buildIndex == 3)
            {
                VoodooSauce.ShowBanner(MyBannerDisplayedCallback);
                if (PlayerPrefs.GetInt("VoodooSauce.Premium", 0) == 1)
                {
                    GameObject.Find("BUYNOADS").SetActive(false);
                }
            }
            else if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                VoodooSauce.ShowBanner(MyBannerDisplayedCallback);
                if (PlayerPrefs.GetInt("VoodooSauce.Premium", 0) == 1)
                {
                    for (int f = 0; f < buttonNoADS.Count; f++)
                    {
                        buttonNoADS[f].SetActive(false);
                    }
                }

            }
        }
        catch (Exception exc)
        {
            Debug.Log(exc);
        }
        
    }

    void Update()
    {
        if (!isCanShow)
        {
            if (time < 90f)
            {
                time += Time.deltaTime;
                
            }
            else
            {
                isCanShow = true;
            }
        }

    }

    public void OnInitializeSuccess()
    {
    }

    /// <summary>
    /// With a stored "v" of 5, the ad depends on fakeLevel2. At 5 the display conditions become
    /// (60, 60, 3) but no ad shows. Above 10 the "smena" key is saved and the conditions become
    /// (30, 30, 3) once, after which that block is skipped. An ad is requested only above 5. Any
    /// other "v" requests an ad on each call that isCanShow allows.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!isCanShow)
        {
            return;
        }
        if (PlayerPrefs.GetInt("v") == 5)
        {
            int fakeLevel = PlayerPrefs.GetInt("fakeLevel2");
            if (!PlayerPrefs.HasKey("smena"))
            {
                if (fakeLevel == 5)
                {
                    
                    VoodooSauce.SetInterstitialAdsDisplayConditions(60, 60, 3);
                }
                if (fakeLevel > 10)
                {
                    PlayerPrefs.SetInt("smena", 0);
                    VoodooSauce.SetInterstitialAdsDisplayConditions(30, 30, 3);
                }
            }
            if (fakeLevel > 5)
            {
                VoodooSauce.ShowInterstitial();
            }
        }
        else
        {
            VoodooSauce.ShowInterstitial();
        }

    }

    public void ShowForcedInterstitial()
    {
        VoodooSauce.ShowInterstitial(null, true);
    }

    private void MyInterstitialCompleteCallback()
    {
        
    }

    public bool IsVideoReady()
    {
        return VoodooSauce.IsRewardedVideoAvailable();
    }

    public void ShowVideo(Action<bool> callback)
    {
        
        VoodooSauce.ShowRewardedVideo(callback);
    }

    /// <summary>
    /// Does nothing when no rewarded video is available; a completed video advances through
    /// Admins.ads.RestartNext, and an unfinished one leaves the level as it is.
    /// </summary>
    public void SkipLevel()
    {
        if (instance.IsVideoReady())
        {
            VoodooSauce.ShowRewardedVideo((onComplete) =>
            {
                if (onComplete)
                    Admins.ads.RestartNext();
            });
        }
    }

   
    //
    // --- IAP
    //

    public void RestorePurchases()
    {
        VoodooSauce.RestorePurchases();
        
    }

    public void BuyNoAds()
    {
       
        isPurch = false;
        VoodooSauce.Purchase(productIDNoAds);
    }

    /// <summary>
    /// Example: id 0 requests the first hole product and stores cashId 1 for
    /// ShopSystem.SetHoleShapes; an id outside 0 to 7 throws before any purchase.
    /// </summary>
    public void BuyHole(int id)
    {
        isPurch = false;
        hole = productIDHoles[id];
        cashId = id + 1;
        VoodooSauce.Purchase(hole);
    }

    public void BuyAllHoles()
    {
        isPurch = false;
        VoodooSauce.Purchase("com.lantavik.blocksbuster.allholes");
    }

    /// <summary>
    /// Ids 0 to 4 map to packs that OnPurchaseComplete turns into 10, 35, 75, 150 and 9999999
    /// crystals; any other id requests nothing.
    /// </summary>
    public void BuyDiamonds(int id)
    {
        isPurch = false;
        if(id == 0)
        {
            VoodooSauce.Purchase("com.lantavik.blocksbuster.dmndten");
        }
        else if(id == 1)
        {
            VoodooSauce.Purchase("com.lantavik.blocksbuster.dmndthirtyfive");
        }
        else if (id == 2)
        {
            VoodooSauce.Purchase("com.lantavik.blocksbuster.dmndsevfive");
        }
        else if (id == 3)
        {
            VoodooSauce.Purchase("com.lantavik.blocksbuster.dmndsetfour");
        }
        else if (id == 4)
        {
            VoodooSauce.Purchase("com.lantavik.blocksbuster.dmndunlimited");
        }
    }

    public void BuyRevives()
    {
        isPurch = false;
        VoodooSauce.Purchase(productIDRevive);
    }

    public void BuyDiamonds(string purchase)
    {
        isPurch = false;
        VoodooSauce.Purchase(purchase);
    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {
    }

    /// <summary>
    /// Grants the reward for a recognised product while isPurch is false, then sets isPurch.
    /// Revives set "premiumRevive" to 10 rather than adding to it, and need a Rewive in the scene.
    /// The no-ads purchase reloads the scene. Crystal packs add to "crystals", and the 9999999 pack
    /// makes the counter show "INFINITY". The crystal text refresh runs for any product while
    /// isPurch was false.
    /// </summary>
    public void OnPurchaseComplete(string productId)
    {
        if (!isPurch)
        {
                if (productId == productIDNoAds)
                {
                    VoodooSauce.EnablePremium();
                    isPurch = true;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                }
                else if (productId == productIDRevive)
                {
                    PlayerPrefs.SetInt("premiumRevive", 10);
                    Rewive r = FindObjectOfType<Rewive>();
                    r.UpdateReviveBttn();
                    r.UseRevivePremium();
                    isPurch = true;
                }
                else if (productId == hole)
                {
                    PlayerPrefs.SetInt(hole, 1);
                    ShopSystem h = FindObjectOfType<ShopSystem>();
                    h.SetHoleShapes(cashId);
                    h.ChekShapes();
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.allholes")
                {
                    for (int i = 0; i < productIDHoles.Length; i++)
                    {
                        PlayerPrefs.SetInt(productIDHoles[i], 1);
                    }
                    FindObjectOfType<ShopSystem>().ChekShapes();
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.dmndten")
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 10);
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.dmndthirtyfive")
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 35);
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.dmndsevfive")
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 75);
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.dmndsetfour")
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 150);
                    isPurch = true;
                }
                else if (productId == "com.lantavik.blocksbuster.dmndunlimited")
                {
                    PlayerPrefs.SetInt("crystals", PlayerPrefs.GetInt("crystals") + 9999999);
                    isPurch = true;
                }
            Admins.ads.UpdateCrystals();
        }
    }

    public void ShowGDPR()
    {
        VoodooSauce.ShowGDPRSettings(null);
    }

    /// <summary>
    /// A failed purchase is only logged, and isPurch stays as the Buy call left it.
    /// </summary>
    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {
        Debug.Log("Process purchase failure. Unrecognized product: " + productId + ". Reason: " + reason.ToString());
    }
}
