/*
 * Checks where the start scene and the A/B tester send a player: the saved "v" number, the scene
 * that ends up active and the interstitial conditions, for each cohort and each tester button. It
 * then checks how the play scene maps "v" to a Vers value and which offers the map scene keeps.
 * Tests that load scenes start with Host.Reset and Scenes.Register, so PlayerPrefs and scenes from
 * earlier tests do not carry over. The cohort on VoodooSauce is static, so every test that sets it
 * clears it again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J1: start and version routing.</summary>
public class RoutingTests
{
    /// <summary>
    /// This is read on each access, so it reports the scene loaded during the preceding Host.Frames
    /// call.
    /// </summary>
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Each row is cohort, expected "v" and expected scene. For example, "FS60" must end at v 12 in
    /// scene 1 with interstitial conditions (60, 60, 3). Every other cohort must leave the
    /// conditions null, which is why they are cleared before loading.
    /// </summary>
    [Theory]
    [InlineData("Base", 2, 3)] [InlineData("OldBase", 12, 3)] [InlineData("FSTest", 5, 3)] [InlineData("zentetra", 6, 1)]
    [InlineData("highGravity", 0, 1)] [InlineData("FS60", 12, 1)] [InlineData("mapScene", 22, 3)]
    public void EachCohortGetsItsVersionAndScene(string cohort, int v, int scene)
    {
        Host.Reset();
        Scenes.Register();
        VoodooSauce.SetPlayerCohort(cohort);
        VoodooSauce.InterstitialConditions = null;
        // Scene 0 does the routing, and the two frames let the scene it loads finish starting up
        // before anything is asserted.
        Host.LoadScene(0);
        Host.Frames(2);
        Assert.Equal(v, PlayerPrefs.GetInt("v"));
        Assert.Equal(scene, Scene);
        Assert.Equal(cohort == "FS60" ? (60, 60, 3) : ((int, int, int)?)null, VoodooSauce.InterstitialConditions);
        VoodooSauce.SetPlayerCohort(null);
    }

    /// <summary>
    /// An unknown cohort name must end with an ArgumentException recorded in Host.Errors, which is
    /// what Enum.Parse throws for a name it cannot match.
    /// </summary>
    [Fact]
    public void ACohortThatIsNoCohortFailsAsEnumParseDoes()
    {
        Host.Reset();
        Scenes.Register();
        VoodooSauce.SetPlayerCohort("NoSuchCohort");
        Host.LoadScene(0);
        // The cohort is cleared before the assertion, so a failing assert cannot leave it set for
        // later tests.
        VoodooSauce.SetPlayerCohort(null);
        Assert.Contains(Host.Errors, e => e.StartsWith("ArgumentException"));
    }

    /// <summary>
    /// Loads scene 0 fresh and returns its ABTestManager with beta switched on, ready for the
    /// button tests.
    /// </summary>
    static ABTestManager Tester()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(0);
        var ab = Game.Find<ABTestManager>();
        ab.beta = true;
        return ab;
    }

    /// <summary>
    /// Each row names a public ABTestManager method exactly, with its case and spelling, because it
    /// is looked up by reflection. Only BaseNoAds must set "FirstTime" and only Revolution must set
    /// premium. Every other button must leave both at 0.
    /// </summary>
    [Theory]
    [InlineData("ZENTETRA", 6, 1)] [InlineData("Base", 2, 3)] [InlineData("MapScene", 22, 3)] [InlineData("OldBase", 12, 3)]
    [InlineData("FSTest", 5, 3)] [InlineData("HighGravity", 0, 3)] [InlineData("FS60", 12, 3)] [InlineData("BB1", 11, 3)]
    [InlineData("BB1Big", 8, 3)] [InlineData("OchoStadard", 7, 3)] [InlineData("Idle", 9, 3)] [InlineData("BaseNoAds", 9, 3)]
    [InlineData("ZentetraTransition", 10, 3)] [InlineData("Revolution", 12, 3)]
    public void TesterButtonsSetTheVersionAndLoadItsScene(string button, int v, int scene)
    {
        var ab = Tester();
        typeof(ABTestManager).GetMethod(button).Invoke(ab, null);
        Host.Frames(2);
        Assert.Equal(v, PlayerPrefs.GetInt("v"));
        Assert.Equal(scene, Scene);
        Assert.Equal(button == "BaseNoAds" ? 1 : 0, PlayerPrefs.GetInt("FirstTime"));
        Assert.Equal(button == "Revolution" ? 1 : 0, PlayerPrefs.GetInt("VoodooSauce.Premium"));
    }

    /// <summary>
    /// ActivateTest(0) leaves no cohort, and index 2 must give "FSTest". Scene 2 then follows the
    /// "v" of 3 set just before. The enum overload on a new component gives "zentetra", and with
    /// "v" at 1 it lands in scene 1.
    /// </summary>
    [Fact]
    public void ActivateTestSetsTheCohortByIndexOrName()
    {
        var ab = Tester();
        VoodooSauce.AbTests = new[] { "a", "b", "c" };
        ab.ActivateTest(0);
        Assert.Null(VoodooSauce.GetPlayerCohort());
        PlayerPrefs.SetInt("v", 3);
        ab.ActivateTest(2);
        Host.Frame();
        Assert.Equal("FSTest", VoodooSauce.GetPlayerCohort());
        Assert.Equal(2, Scene);
        Game.Find<ABTestManager>();
        PlayerPrefs.SetInt("v", 1);
        new GameObject("t").AddComponent<ABTestManager>().ActivateTest(Cohort.zentetra);
        Host.Frame();
        Assert.Equal("zentetra", VoodooSauce.GetPlayerCohort());
        Assert.Equal(1, Scene);
        VoodooSauce.SetPlayerCohort(null); VoodooSauce.AbTests = new string[0];
    }

    /// <summary>
    /// DisableAds must set the premium flag, and Clear must remove the "v" key rather than zero it.
    /// </summary>
    [Fact]
    public void DisableAdsAndClear()
    {
        var ab = Tester();
        PlayerPrefs.SetInt("v", 5);
        ab.DisableAds();
        Assert.Equal(1, PlayerPrefs.GetInt("VoodooSauce.Premium"));
        ab.Clear();
        Assert.False(PlayerPrefs.HasKey("v"));
    }

    /// <summary>
    /// Several values (0, 5, 12, 22) all map to revolution. Only v 6 gives bb2, and the two asserts
    /// require that bb2 and bb1 are never both active.
    /// </summary>
    [Theory]
    [InlineData(11, Vers.android)] [InlineData(2, Vers.oldBase)] [InlineData(4, Vers.bb1ControldAndLevels)] [InlineData(5, Vers.revolution)]
    [InlineData(22, Vers.revolution)] [InlineData(8, Vers.bigLevelsBB1)] [InlineData(10, Vers.zentetraTransition)]
    [InlineData(12, Vers.revolution)] [InlineData(0, Vers.revolution)] [InlineData(6, Vers.bb2)]
    public void GameControllerMapsVToItsVersion(int v, Vers version)
    {
        Game.Load(1, v);
        Assert.Equal(version, GameController.gameController.version);
        Assert.Equal(version != Vers.bb2, GameController.gameController.bb1.activeSelf);
        Assert.Equal(version == Vers.bb2, GameController.gameController.bb2.activeSelf);
    }

    /// <summary>
    /// In the map scene (3), "Offer" is gone only at v 6, "SkinsOffer" stays at v 6 and v 2 but not
    /// at v 0, and "NoadOffer" is gone only for premium players.
    /// </summary>
    [Theory]
    [InlineData(6, false, true)] [InlineData(0, false, false)] [InlineData(2, true, true)]
    public void OffersHideThemselves(int v, bool premium, bool skinsShown)
    {
        Host.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("v", v);
        // Premium is switched on before scene 3 loads, so it is already on when the offers start
        // up.
        if (premium) VoodooSauce.EnablePremium();
        Host.LoadScene(3);
        Host.Frames(2);
        Assert.Equal(v != 6, Game.Named("Offer") != null);
        Assert.Equal(skinsShown, Game.Named("SkinsOffer") != null);
        Assert.Equal(!premium, Game.Named("NoadOffer") != null);
    }
}
