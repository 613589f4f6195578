// Stand-in for the VoodooSauce SDK (ads, analytics, store, A/B cohorts, consent and cross-promotion).
// Nothing is sold: every purchase answers unpaid. Videos are ready and watched to the end unless the
// host says otherwise; interstitials and banners are logged, not shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Voodoo.Sauce.Internal.CrossPromo.Canvas;

public static class VoodooSauce
{
    static IPurchaseDelegate purchaseDelegate;
    static string cohort;

    /// <summary>Host: whether a rewarded video is ready.</summary>
    public static bool VideoAvailable = true;
    /// <summary>Host: whether GDPR consent applies to this player.</summary>
    public static bool GdprApplies;
    /// <summary>Host: the names of the A/B tests the SDK reports.</summary>
    public static string[] AbTests = new string[0];
    /// <summary>The last interstitial display conditions set (delay, interval, games).</summary>
    public static (int, int, int)? InterstitialConditions;

    static bool Premium => PlayerPrefs.GetInt("VoodooSauce.Premium", 0) == 1;

    public static void RegisterPurchaseDelegate(IPurchaseDelegate d) => purchaseDelegate = d;
    public static void EnablePremium() => PlayerPrefs.SetInt("VoodooSauce.Premium", 1);

    public static void Purchase(string productId)
    {
        Debug.Log("VoodooSauce: purchase of " + productId + " not paid");
        purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PurchasingUnavailable);
    }
    public static void RestorePurchases() => Debug.Log("VoodooSauce: restore purchases (nothing to restore)");

    public static bool IsRewardedVideoAvailable() => VideoAvailable;
    public static void ShowRewardedVideo(Action<bool> callback)
    {
        Debug.Log("VoodooSauce: rewarded video " + (VideoAvailable ? "watched" : "unavailable"));
        callback?.Invoke(VideoAvailable);
    }

    public static void SetInterstitialAdsDisplayConditions(int delayInSeconds, int intervalInSeconds, int gamesPlayed)
    {
        InterstitialConditions = (delayInSeconds, intervalInSeconds, gamesPlayed);
        Debug.Log($"VoodooSauce: interstitial conditions {delayInSeconds}/{intervalInSeconds}/{gamesPlayed}");
    }
    public static void ShowInterstitial(Action callback = null, bool ignoreConditions = false)
    {
        if (!Premium) Debug.Log("VoodooSauce: interstitial shown");
        callback?.Invoke();
    }
    public static void ShowBanner(Action<float> onDisplayed)
    {
        if (Premium) return;
        Debug.Log("VoodooSauce: banner shown");
        onDisplayed?.Invoke(0);
    }

    public static void ShowCrossPromo(Action onShown = null, Action onHidden = null) => CrossPromoEvents.TriggerShow();
    public static void HideCrossPromo() => CrossPromoEvents.TriggerHide();

    public static void RequestGdprApplicability(Action<bool> callback) => callback(GdprApplies);
    public static void ShowGDPRSettings(Action onClosed) => Debug.Log("VoodooSauce: GDPR settings shown");

    public static string GetPlayerCohort() => cohort;
    public static void SetPlayerCohort(string name) => cohort = name;
    public static string[] GetAbTests() => AbTests;

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties)
    {
        var parts = new List<string>();
        if (eventProperties != null) foreach (var p in eventProperties) parts.Add(p.Key + "=" + p.Value);
        Debug.Log("VoodooSauce: event " + eventName + " " + string.Join(", ", parts));
    }
    public static void OnGameStarted() => Debug.Log("VoodooSauce: game started");
    public static void OnGameFinished(float score) => Debug.Log("VoodooSauce: game finished, score " + score);
    public static void OnGameFinished(bool levelComplete, float score) => Debug.Log("VoodooSauce: game finished, complete " + levelComplete + ", score " + score);
}
