/*
 * Exercises the map scene (build index 3) through the Game and Host helpers. Each test loads the
 * scene with preset PlayerPrefs, then reads UI objects, the shared Admins.ads instance and stored
 * prefs to check what the scene set up. Where a static flag or pref must change before the scene
 * starts, the test calls Host.Reset and Scenes.Register, then a bare Host.LoadScene, and
 * Host.Frames(2) lets start-up run before anything is asserted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Voodoo.Sauce.Internal.CrossPromo.Canvas;
using Xunit;

/// <summary>J2: the map screen (scene 3).</summary>
public class MapTests
{
    /// <summary>
    /// Looks the text up again on every read, so it follows each reload rather than a stale object.
    /// </summary>
    static string Crystals => Game.Named("Crystals").GetComponent<Text>().text;

    [Fact]
    public void MapShowsCrystalsStartMenuAndCrossPromo()
    {
        int shown = 0;
        // The handler is removed right after the load, so only show events raised during that load
        // are counted; expecting exactly 1 also catches a second show.
        System.Action count = () => shown++;
        CrossPromoEvents.ShowEvent += count;
        Game.Load(3, 2, ("crystals", 120));
        CrossPromoEvents.ShowEvent -= count;
        Assert.Equal("120", Crystals);
        Assert.True(Admins.ads.startUI.activeSelf);
        Assert.Equal(1, shown);
        Game.NoErrors();

        // 5000 crystals display as "INFINITY" rather than the number, while 120 is shown as it
        // stands.
        Game.Load(3, 2, ("crystals", 5000));
        Assert.Equal("INFINITY", Crystals);
    }

    [Theory]
    [InlineData(false)] [InlineData(true)]
    public void GdprPanelIsDestroyedOnlyWhenConsentDoesNotApply(bool applies)
    {
        Host.Reset();
        Scenes.Register();
        VoodooSauce.GdprApplies = applies;
        Host.LoadScene(3);
        Host.Frames(2);
        // Cleared right after start-up so the static flag does not carry into later tests; the
        // panel check below still sees what the load decided.
        VoodooSauce.GdprApplies = false;
        Assert.Equal(applies, Admins.ads.rgpd != null);
    }

    [Fact]
    public void PagesStopAtOneAndThreeAndToggleTheArrows()
    {
        Game.Load(3, 2);
        var a = Admins.ads;
        // Forced on first so the later check sees the last page turning it off, not a panel that
        // started hidden.
        a.rightArrow.SetActive(true);
        a.PageLeft();
        Assert.False(a.leftArrow.activeSelf);
        a.PageRight();
        Assert.True(a.leftArrow.activeSelf);
        a.PageRight();
        Assert.False(a.rightArrow.activeSelf);
        // An extra PageRight on page three is expected to do nothing, so a single PageLeft brings
        // the right arrow back.
        a.PageRight();
        a.PageLeft();
        Assert.True(a.rightArrow.activeSelf);
        a.PageLeft();
        Assert.False(a.leftArrow.activeSelf);
    }

    [Fact]
    public void PlayShowsTheLoadScreenAndLoadsTheLevelWhileTheBarFills()
    {
        Game.Load(3, 2);
        Admins.ads.Play();
        Assert.True(Admins.ads.loadScreen.activeSelf);
        // Three frames fill the bar partway while scene 3 is still active; five more frames later
        // the level scene (index 1) is active.
        Host.Frames(3);
        Assert.True(Game.Named("LoadBar").GetComponent<Image>().fillAmount > 0);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Host.Frames(5);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RoomSMainSeedsStepAndReverseCounter()
    {
        Game.Load(3, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("stupen"));
        Assert.Equal(1, PlayerPrefs.GetInt("fakeReverse"));
        // The second half reloads with fakeLevel2 at 7 and expects fakeReverse copied from it,
        // whereas a load with no prefs leaves both stupen and fakeReverse at 1.
        Host.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("fakeLevel2", 7);
        Host.LoadScene(3);
        Host.Frames(2);
        Assert.Equal(7, PlayerPrefs.GetInt("fakeReverse"));
    }

    [Fact]
    public void LevelsTextNumbersNineMarkersAPageAndRoomInfoColoursThem()
    {
        Game.Load(3, 2, ("fakeLevel2", 20));
        var text = Game.Find<LevelsText>();
        // With fakeLevel2 at 20 the nine markers read 19 through 27, which is Enumerable.Range(19,
        // 9), and index is 1.
        Assert.Equal(Enumerable.Range(19, 9).Select(i => i.ToString()), text.tm.Select(t => t.text));
        Assert.Equal(1, text.index);
        var room = Game.Find<RoomInfo>();
        Assert.Equal(room.passedLevel.name, room.mrCollider[0].sharedMaterial.name);
        Assert.Equal(room.currentLevel.name, room.mrCollider[1].sharedMaterial.name);
        Assert.Equal(room.nextLevel.name, room.mrCollider[2].sharedMaterial.name);
        // The animation object is expected to sit under the current-level marker's renderer.
        Assert.Equal(room.mrCollider[1].transform, room.animation.transform.parent);
    }

    [Fact]
    public void UnlockedSystemOpensAtTheUnlockStepAndHidesPastTheLast()
    {
        // With the second argument at 5 the unlock panel opens, names "Skins" and writes unlockS
        // as 1.
        Game.Load(3, 5);
        var unlocked = Game.Find<UnlockedSystem>();
        Assert.True(unlocked.systema.activeSelf);
        Assert.Equal("Skins", unlocked.whatIsUnlocked.text);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockS"));

        // Either stupen 2 or unlockS 3 keeps the panel hidden; in the first case unlockS is
        // written as 0, in the second it stays 3.
        Game.Load(3, 5, ("stupen", 2));
        Assert.False(Game.Find<UnlockedSystem>().systema.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("unlockS"));

        Game.Load(3, 5, ("unlockS", 3));
        Assert.False(Game.Find<UnlockedSystem>().systema.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("unlockS"));
    }
}
