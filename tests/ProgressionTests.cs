/*
 * Calls the restart and transition methods on Admins.ads and LevelBased, then checks the progress
 * prefs they write and which scene is active once Host.Frame or Host.Frames lets the queued load
 * finish. The prefs fakeLevel2, fakeReverse, fakelevel, level, scene2, scene and plusScene
 * together hold the saved progress that these calls step forward, back or wipe. Some tests also
 * set the static LevelBased.level or a LevelInfo flag by hand first, so the choice of path is
 * tested without playing the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J5: level progression.</summary>
public class ProgressionTests
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void RestartNextRaisesTheCountersLogsAndReloads()
    {
        Game.Load(1, 2, ("fakeLevel2", 4), ("fakeReverse", 4), ("fakelevel", 4), ("level", 1));
        // From 4 each counter goes to 5 and level goes from 1 to 2; the pass is logged with the
        // old value 4, and after the reload the game panel shows instead of startUI.
        Admins.ads.RestartNext();
        Assert.Equal(5, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.Equal(5, PlayerPrefs.GetInt("fakeReverse"));
        Assert.Equal(5, PlayerPrefs.GetInt("fakelevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.True(Game.Logged("event Level Passed Level=4"));
        Host.Frames(2);
        Assert.True(Game.Logged("Scene loaded: 1 \"Level\""));
        Assert.False(Admins.ads.startUI.activeSelf);
        Assert.True(Admins.ads.game.activeSelf);
    }

    [Fact]
    public void TheEndOfTheTutorialResetsTheLevelAndSetsPlusScene()
    {
        // fakeLevel2 2 with level 1 ends the tutorial: level resets to 0, and plusScene and scene2
        // become 1.
        Game.Load(1, 2, ("fakeLevel2", 2), ("level", 1));
        Admins.ads.RestartNext();
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("plusScene"));
        Assert.Equal(1, PlayerPrefs.GetInt("scene2"));
    }

    [Theory]
    [InlineData(8, 0, 2, 2)] [InlineData(8, 12, 0, 0)]
    public void EveryNinthLevelPicksTheWorld(int level, int plusSceneKey, int scene2, int scene)
    {
        // fakeLevel2 becomes 9, or 117 for the second row (9 + 9 * 12); the first row expects
        // scene2 and scene both 2, the second expects scene2 0.
        Game.Load(1, 2, ("fakeLevel2", 9 + 9 * plusSceneKey), ("level", level), ("plusScene", 1));
        // Sets both the static and the pref to 107 (8 + 9 * 11) so the two agree.
        if (plusSceneKey > 0) { LevelBased.level = 8 + 9 * 11; PlayerPrefs.SetInt("level", LevelBased.level); }
        Admins.ads.RestartNext();
        Assert.Equal(scene2, PlayerPrefs.GetInt("scene2"));
        if (plusSceneKey == 0) Assert.Equal(scene, PlayerPrefs.GetInt("scene"));
    }

    [Fact]
    public void RevolutionNextSettingLevelsStepTheWorldAndWrapPastTwelve()
    {
        // scene2 12 with a nextSetting level wraps to 0 instead of going to 13.
        Game.Load(1, 12, ("fakeLevel2", 5), ("scene2", 12));
        Admins.ads.li.nextSetting = true;
        Admins.ads.RestartNext();
        Assert.Equal(0, PlayerPrefs.GetInt("scene2"));
    }

    [Fact]
    public void MapVersionGoesThroughRestartNext2ToTheMap()
    {
        // With 22, a nextSetting level moves scene2 from 3 to 4 and fakeLevel2 from 5 to 6, and
        // one frame later the map scene (3) is active.
        Game.Load(1, 22, ("fakeLevel2", 5), ("scene2", 3));
        Admins.ads.li.nextSetting = true;
        Admins.ads.RestartNext();
        Assert.Equal(6, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.Equal(4, PlayerPrefs.GetInt("scene2"));
        Host.Frame();
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void RestartPrevStepsBackNeverBelowZero()
    {
        // level 0 stays at 0 in both the static and the pref while fakeLevel2 drops from 5 to 4.
        Game.Load(1, 2, ("fakeLevel2", 5), ("level", 0));
        Admins.ads.RestartPrev();
        Assert.Equal(4, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.Equal(0, LevelBased.level);
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Theory]
    [InlineData(false)] [InlineData(true)]
    public void RestartLoseReplaysOrMovesOnAfterAnInterstitial(bool loseNext)
    {
        Game.Load(1, 2, ("fakeLevel2", 5));
        if (loseNext) PlayerPrefs.SetInt("loseNext", 1);
        Admins.ads.RestartLose();
        Assert.True(Game.Logged("interstitial shown"));
        // Both paths log an interstitial and reload scene 1; only loseNext moves fakeLevel2 from 5
        // to 6.
        Assert.Equal(loseNext ? 6 : 5, PlayerPrefs.GetInt("fakeLevel2"));
        Host.Frame();
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void RestartZeroWipesThePrefs()
    {
        Game.Load(1, 2, ("fakeLevel2", 5), ("crystals", 50));
        // Preset so the wipe is seen setting the static array back to null.
        Admins.arr = new int[3];
        Admins.ads.RestartZero();
        Assert.False(PlayerPrefs.HasKey("crystals"));
        Assert.Null(Admins.arr);
        Assert.Equal(0, LevelBased.level);
    }

    [Theory]
    [InlineData(2, 3)] [InlineData(6, 1)]
    public void RestartGoesToTheMapOrReloadsBb2(int v, int scene)
    {
        // With 2 the restart goes to the map (3), with 6 it reloads the level scene (1); startUI
        // shows in both cases.
        Game.Load(1, v);
        Admins.ads.Restart();
        Host.Frames(2);
        Assert.Equal(scene, Scene);
        Assert.True(Admins.ads.startUI.activeSelf);
    }

    [Fact]
    public void NextAfterAWinMovesTheCameraWithAnInterstitialThenLoadsTheNextLevel()
    {
        Game.Load(1, 2, ("fakeLevel2", 12), ("level", 3));
        // Sending every block out of the hole wins the level, and nextUI is up 1.1 s later.
        foreach (var block in Game.Blocks) Game.Contact(Game.Hole, "OnTriggerExit", block);
        Host.Run(1.1f);
        Assert.True(Admins.ads.nextUI.activeSelf);
        Game.Find<LevelBased>().StartAnim();
        Assert.Contains("play", Game.Find<LevelBased>().camAnimator.Triggers);
        Assert.True(Game.Logged("interstitial shown"));
        Assert.False(Admins.ads.nextUI.activeSelf);
        // fakeLevel2 stays at 12 through 0.9 s of the camera move and is 13 by 1.1 s, with Level5
        // loaded.
        Host.Run(0.9f);
        Assert.Equal(12, PlayerPrefs.GetInt("fakeLevel2"));
        Host.Run(0.2f);
        Assert.Equal(13, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.Equal("Level5(Clone)", Game.Find<LevelInfo>().name);
        Game.NoErrors();
    }

    [Theory]
    [InlineData(2, 8, false, 3)] [InlineData(12, 0, true, 3)] [InlineData(6, 0, false, 1)]
    public void StartAnimGoesOnThroughRestartNextOnNinthNextSettingAndBb2(int v, int level, bool nextSetting, int scene)
    {
        // Every row goes through RestartNext (fakeLevel2 5 to 6); 2 on level 8 and 12 with
        // nextSetting end on the map scene, while 6 ends on the level scene.
        Game.Load(1, v, ("fakeLevel2", 5), ("level", level));
        Game.Find<LevelInfo>().nextSetting = nextSetting;
        Game.Find<LevelBased>().StartAnim();
        Assert.Equal(6, PlayerPrefs.GetInt("fakeLevel2"));
        Host.Frame();
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void StartAnimRunsTheZentetraTransition()
    {
        Game.Load(1, 10, ("fakeLevel2", 5));
        // With 10, StartAnim sets transition instead of the scene changes checked above.
        Game.Find<LevelBased>().StartAnim();
        Assert.True(Admins.ads.transition);
    }

    [Fact]
    public void SubAdminsAndSkipLevelMoveOnALevel()
    {
        Game.Load(1, 2, ("fakeLevel2", 5));
        // Reload on a new SubAdmins and SkipLevel each add one level; with no video available,
        // SkipLevel leaves the counter at 7.
        new GameObject("Sub").AddComponent<SubAdmins>().Reload();
        Assert.Equal(6, PlayerPrefs.GetInt("fakeLevel2"));
        Host.Frames(2);
        AdsManager.instance.SkipLevel();
        Assert.Equal(7, PlayerPrefs.GetInt("fakeLevel2"));
        Host.Frames(2);
        VoodooSauce.VideoAvailable = false;
        AdsManager.instance.SkipLevel();
        Assert.Equal(7, PlayerPrefs.GetInt("fakeLevel2"));
        // Restored so that later tests see a video as available.
        VoodooSauce.VideoAvailable = true;
    }
}
