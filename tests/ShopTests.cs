/*
 * Drives ShopSystem and AdsManager in the play scene through Game.Load, with PlayerPrefs seeded by
 * name/value pairs, and checks each purchase path. Crystal skins are paid on the spot. Holes and
 * diamonds are handed to the store, and ShopTests shows that the store grants nothing until
 * OnPurchaseComplete is called. StoreTests then completes purchases by product id and checks each
 * grant, the no-ads reload, interstitial gating per version and the banner rules. All state lives
 * in PlayerPrefs and scene objects, so each test reloads a scene first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J7: the shop.</summary>
public class ShopTests
{
    /// <summary>
    /// This looks the shop up on each access, so it always returns the component of the most
    /// recently loaded scene.
    /// </summary>
    static ShopSystem Shop => Game.Find<ShopSystem>();

    [Fact]
    public void BuySkinTakesThePriceAndSelectsTheSkin()
    {
        // The player starts with 150 crystals and skin 4 owned and selected, so both preview
        // parents must hold exactly one SkinModel4 clone.
        Game.Load(1, 12, ("crystals", 150), ("skin4", 1), ("selectSkinId", 4));
        Assert.Equal("SkinModel4(Clone)", Game.Named("SkinParent").transform.Cast<Transform>().Single().name);
        Assert.Equal("SkinModel4(Clone)", Game.Named("SkinParent2").transform.Cast<Transform>().Single().name);
        // SkinPrice sets the cost that the next BuySkin charges: 150 − 100 leaves 50, and the
        // "Crystals" label must update at once.
        Shop.SkinPrice(100);
        Shop.BuySkin(2);
        Assert.Equal(50, PlayerPrefs.GetInt("crystals"));
        Assert.Equal("50", Game.Named("Crystals").GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("skin2"));
        Assert.Equal(2, PlayerPrefs.GetInt("selectSkinId"));
        Assert.False(Shop.buy[2].activeSelf);
        Assert.True(Shop.selected[2].activeSelf);
        // The preview swap to SkinModel2 is checked only after a frame, and the asserts require
        // the old model to be gone, not just hidden.
        Host.Frame();
        Assert.Equal("SkinModel2(Clone)", Shop.parent.Cast<Transform>().Single().name);
        Assert.Equal("SkinModel2(Clone)", Shop.parent2.Cast<Transform>().Single().name);

        // With 50 crystals against a price of 100 the purchase must do nothing: the balance is
        // unchanged and no "skin3" key is written.
        Shop.SkinPrice(100);
        Shop.BuySkin(3);
        Assert.Equal(50, PlayerPrefs.GetInt("crystals"));
        Assert.False(PlayerPrefs.HasKey("skin3"));
        Shop.SetSkin(0);
        Assert.Equal(0, PlayerPrefs.GetInt("selectSkinId"));
        // After SetSkin(0), skin 2 is owned but no longer selected, so its "select" button must
        // show again.
        Assert.True(Shop.select[2].activeSelf);
    }

    /// <summary>
    /// In the map scene (3) the purchase is still recorded, but no SkinModel preview may exist
    /// anywhere.
    /// </summary>
    [Fact]
    public void OnTheMapABoughtSkinSpawnsNoPreview()
    {
        Game.Load(3, 2, ("crystals", 150));
        Shop.SkinPrice(100);
        Shop.BuySkin(2);
        Assert.Equal(1, PlayerPrefs.GetInt("skin2"));
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("SkinModel"));
    }

    [Fact]
    public void RandomSkinForAVideoShowsInTheWinPanelForTwoSeconds()
    {
        Game.Load(1, 12);
        Shop.BuyRandomSkin();
        int id = PlayerPrefs.GetInt("selectSkinId");
        // The granted id must lie between 1 and Length − 2, so the first and last skins are never
        // drawn.
        Assert.InRange(id, 1, Shop.skins.Length - 2);
        Assert.Equal(1, PlayerPrefs.GetInt("skin" + id));
        Assert.True(Shop.winPanel.activeSelf);
        var preview = Shop.WinSprite.transform.Cast<Transform>().Single();
        // The win panel must close within about two seconds, and its preview must be destroyed. A
        // destroyed Unity object compares equal to null, which is what the final assert relies on.
        Host.Run(2.1f);
        Assert.False(Shop.winPanel.activeSelf);
        Assert.True(preview == null);
    }

    /// <summary>
    /// Each row is hole id, expected HoleType and saved slot. For example, id 8 must give Ocho,
    /// stored as "CurrentHole" 6.
    /// </summary>
    [Theory]
    [InlineData(3, HoleType.Vpadina, 3)] [InlineData(8, HoleType.Ocho, 6)]
    public void HoleShapesSetTheControlAndRepaint(int id, HoleType type, int slot)
    {
        Game.Load(1, 12);
        var control = Game.Find<Control>();
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentHole"));
        Assert.True(control.shapes[0].activeSelf);
        RenderSettings.fogColor = Color.black;
        // The hole is marked owned first, so SetHoleShapes applies it instead of treating it as
        // unowned.
        PlayerPrefs.SetInt("com.lantavik.blocksbuster.hole" + id, 1);
        Shop.SetHoleShapes(id);
        Assert.Equal(type, control.holeType);
        Assert.Single(control.shapes, s => s.activeSelf);
        Assert.True(control.shapes[(int)type].activeSelf);
        Assert.Equal(slot, PlayerPrefs.GetInt("CurrentHole"));
        Assert.True(Shop.selected2[slot].activeSelf);
        Assert.False(Shop.select2[slot].activeSelf);
        // Fog was set to black beforehand, so any repaint shows up as a changed fog colour.
        Assert.NotEqual(Color.black, RenderSettings.fogColor);
    }

    /// <summary>
    /// Version 7 must start with hole slot 6 selected and its hole8 key owned. Buying that owned
    /// slot again must not reach the store.
    /// </summary>
    [Fact]
    public void OchoVersionStartsWithHoleSix()
    {
        Game.Load(1, 7);
        Assert.Equal(6, PlayerPrefs.GetInt("CurrentHole"));
        Assert.Equal(HoleType.Ocho, Game.Find<Control>().holeType);
        Assert.Equal(1, PlayerPrefs.GetInt("com.lantavik.blocksbuster.hole8"));
        Assert.True(Shop.selected2[6].activeSelf && !Shop.buy2[6].activeSelf);
        Shop.BuyHole(6);
        Assert.False(Game.Logged("purchase of"));
    }

    /// <summary>
    /// Each store call must log "not paid" for its product id. For example, BuyHole(6) maps to
    /// hole8 and BuyDiamonds(1) to dmndthirtyfive. Nothing is granted, and crystals stay at 5.
    /// </summary>
    [Fact]
    public void HolesAndDiamondsGoToTheStoreWhichGrantsNothing()
    {
        Game.Load(1, 12, ("crystals", 5));
        Shop.BuyHole(6);
        Shop.BuyAll();
        Shop.BuyDiamonds(1);
        Assert.True(Game.Logged("purchase of com.lantavik.blocksbuster.hole8 not paid"));
        Assert.True(Game.Logged("purchase of com.lantavik.blocksbuster.allholes not paid"));
        Assert.True(Game.Logged("purchase of com.lantavik.blocksbuster.dmndthirtyfive not paid"));
        Assert.False(PlayerPrefs.HasKey("com.lantavik.blocksbuster.hole8"));
        Assert.Equal(5, PlayerPrefs.GetInt("crystals"));
    }

    /// <summary>
    /// Each tab must leave exactly one of the three pages active, in whatever order the tabs are
    /// pressed.
    /// </summary>
    [Fact]
    public void TabsShowExactlyOnePage()
    {
        Game.Load(1, 12);
        var pages = new[] { Shop.skinsPage, Shop.holesPage, Shop.diamondsPage };
        Shop.SetHole();
        Assert.Equal(new[] { false, true, false }, pages.Select(p => p.activeSelf));
        Shop.SetDiamonds();
        Assert.Equal(new[] { false, false, true }, pages.Select(p => p.activeSelf));
        Shop.SetSkins();
        Assert.Equal(new[] { true, false, false }, pages.Select(p => p.activeSelf));
        Assert.True(Shop.skinsAct.activeSelf && !Shop.holeAct.activeSelf);
    }
}

/// <summary>J8: store and ads.</summary>
public class StoreTests
{
    /// <summary>
    /// BuyNoAds without a completed purchase must only log the unrecognized-product failure and
    /// leave premium at 0.
    /// </summary>
    [Fact]
    public void AnUnpaidPurchaseGrantsNothingAndLogsTheFailure()
    {
        Game.Load(1, 12);
        AdsManager.instance.BuyNoAds();
        Assert.True(Game.Logged("Process purchase failure. Unrecognized product: com.lantavik.blocksbuster.noads"));
        Assert.Equal(0, PlayerPrefs.GetInt("VoodooSauce.Premium"));
    }

    /// <summary>
    /// Completing the same diamond product twice must grant it once: 5 + 150 = 155, not 305.
    /// </summary>
    [Fact]
    public void CompletedPurchasesGrantOnce()
    {
        Game.Load(1, 12, ("crystals", 5));
        var ads = AdsManager.instance;
        ads.BuyDiamonds(3);
        ads.OnPurchaseComplete("com.lantavik.blocksbuster.dmndsetfour");
        ads.OnPurchaseComplete("com.lantavik.blocksbuster.dmndsetfour");
        Assert.Equal(155, PlayerPrefs.GetInt("crystals"));
        // Each pair is a BuyDiamonds index and the crystals it must add. Index 3 is not in the
        // loop. The unlimited pack adds 9999999 and must turn the label into "INFINITY".
        foreach (var (id, add) in new[] { (0, 10), (1, 35), (2, 75), (4, 9999999) })
        {
            int before = PlayerPrefs.GetInt("crystals");
            ads.BuyDiamonds(id);
            ads.OnPurchaseComplete(new[] { "com.lantavik.blocksbuster.dmndten", "com.lantavik.blocksbuster.dmndthirtyfive", "com.lantavik.blocksbuster.dmndsevfive", "", "com.lantavik.blocksbuster.dmndunlimited" }[id]);
            Assert.Equal(before + add, PlayerPrefs.GetInt("crystals"));
        }
        Assert.Equal("INFINITY", Game.Named("Crystals").GetComponent<Text>().text);

        // BuyHole(2) maps to hole3, and completing it must both own that hole and select slot 3.
        ads.BuyHole(2);
        ads.OnPurchaseComplete("com.lantavik.blocksbuster.hole3");
        Assert.Equal(1, PlayerPrefs.GetInt("com.lantavik.blocksbuster.hole3"));
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentHole"));
        ads.BuyAllHoles();
        ads.OnPurchaseComplete("com.lantavik.blocksbuster.allholes");
        // Every hole product key must be owned, and every hole buy button on the shop hidden.
        Assert.All(AdsManager.productIDHoles, h => Assert.Equal(1, PlayerPrefs.GetInt(h)));
        Assert.All(Game.Find<ShopSystem>().buy2, b => Assert.False(b.activeSelf));

        // The revive pack must store 9 premium revives and show the use-revive button.
        ads.BuyRevives();
        ads.OnPurchaseComplete(AdsManager.productIDRevive);
        Assert.Equal(9, PlayerPrefs.GetInt("premiumRevive"));
        Assert.True(Game.Find<Rewive>().useRevive.activeSelf);
    }

    /// <summary>
    /// Completing no-ads must set premium and reload scene 1. After the reload no banner, no
    /// BUYNOADS button and no interstitial may appear.
    /// </summary>
    [Fact]
    public void NoAdsSetsPremiumReloadsAndHidesTheOffers()
    {
        Game.Load(1, 12);
        AdsManager.instance.BuyNoAds();
        AdsManager.instance.OnPurchaseComplete(AdsManager.productIDNoAds);
        Assert.Equal(1, PlayerPrefs.GetInt("VoodooSauce.Premium"));
        // The log is cleared first, so only entries written during the reload frames are checked.
        Host.Log.Clear();
        Host.Frames(2);
        Assert.True(Game.Logged("Scene loaded: 1"));
        Assert.False(Game.Logged("banner shown"));
        Assert.Null(Game.Named("BUYNOADS"));
        AdsManager.instance.ShowInterstitial();
        Assert.False(Game.Logged("interstitial shown"));
    }

    /// <summary>
    /// With v 5, level 5 shows no interstitial and level 6 does. Level 11 must log new conditions
    /// exactly once, even across two calls, and write "smena". A reload back at level 5 must leave
    /// the conditions at (60, 60, 3).
    /// </summary>
    [Theory]
    [InlineData(5, null, false)] [InlineData(6, null, true)] [InlineData(11, "30/30/3", true)]
    public void VersionFiveInterstitialsWaitForLevelFiveAndTightenPastTen(int fakeLevel2, string conditions, bool shown)
    {
        Game.Load(1, 5, ("fakeLevel2", fakeLevel2));
        Host.Log.Clear();
        AdsManager.instance.ShowInterstitial();
        AdsManager.instance.ShowInterstitial();
        Assert.Equal(shown, Game.Logged("interstitial shown"));
        if (conditions != null) Assert.Single(Host.Log, l => l.Contains("conditions"));
        Assert.Equal(conditions != null, PlayerPrefs.HasKey("smena"));
        Game.Load(1, 5, ("fakeLevel2", 5));
        AdsManager.instance.ShowInterstitial();
        Assert.Equal((60, 60, 3), VoodooSauce.InterstitialConditions);
    }

    /// <summary>
    /// In version 9 with "FirstTime" set, ads stay blocked while play time is under ninety seconds.
    /// The 60 seconds from the first load still count after the reload, and 60 + 31 = 91 unblocks
    /// them.
    /// </summary>
    [Fact]
    public void TheFirstSessionsOfVersionNineCountNinetySecondsOfPlay()
    {
        Game.Load(1, 9, ("FirstTime", 1));
        // isCanShow is private, so it is read through reflection. Renaming the field breaks this
        // test.
        var canShow = typeof(AdsManager).GetField("isCanShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.False((bool)canShow.GetValue(AdsManager.instance));
        Host.Run(60);
        Game.Load(1, 9, ("FirstTime", 1));
        Assert.False((bool)canShow.GetValue(AdsManager.instance));
        Host.Run(31);
        Assert.True((bool)canShow.GetValue(AdsManager.instance));
    }

    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)]
    public void BannerShowsOnThePlayScenesAndHidesNoAdsButtonsForPremium(int scene)
    {
        // Scene 2 is loaded with v 3 and the other scenes with v 2, and each must show the banner.
        Game.Load(scene, scene == 2 ? 3 : 2);
        Assert.True(Game.Logged("banner shown"));
        // A premium player must not get the no-ads button, which is named "NoAds0" in scene 2 and
        // "BUYNOADS" elsewhere.
        Host.Reset(); Scenes.Register(); VoodooSauce.EnablePremium();
        Host.LoadScene(scene); Host.Frames(2);
        Assert.Null(Game.Named(scene == 2 ? "NoAds0" : "BUYNOADS"));
    }

    /// <summary>
    /// GDPR, restore and rewarded video must each reach the SDK log, and the video callback must
    /// receive true.
    /// </summary>
    [Fact]
    public void GdprRestoreAndVideoReachTheSdk()
    {
        Game.Load(1, 12);
        bool watched = false;
        AdsManager.instance.ShowGDPR();
        AdsManager.instance.RestorePurchases();
        AdsManager.instance.ShowVideo(ok => watched = ok);
        Assert.True(Game.Logged("GDPR settings shown") && Game.Logged("restore purchases") && watched);
    }
}
