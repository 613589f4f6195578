/*
 * Plays the level scene (build index 1) with a given second argument and level prefs. Blocks,
 * coins and wins are pushed through the hole trigger and LevelBased, and the tests check score
 * text, the win flow, next-level preloading and the saved prefs. A preloaded next level is told
 * apart from the current one by its name or by a z position above 1, because it is placed ahead;
 * the win test expects z 40.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J3: playing a level (scene 1).</summary>
public class PlayTests
{
    static LevelBased Level => Game.Find<LevelBased>();

    [Theory]
    [InlineData(1, "Learn1(Clone)")] [InlineData(3, "Level1(Clone)")]
    public void TheVersionsLevelSpawnsTutorialFirst(int fakeLevel2, string spawned)
    {
        // fakeLevel2 1 spawns Learn1 and fakeLevel2 3 spawns Level1; studyCount is 2 either way.
        Game.Load(1, 12, ("fakeLevel2", fakeLevel2));
        Assert.Equal(spawned, Game.Find<LevelInfo>().name);
        Assert.Equal(2, LevelBased.studyCount);
    }

    [Theory]
    [InlineData(12)] [InlineData(0)] [InlineData(11)]
    public void BlocksLeavingTheHoleScoreAndTheLastOneWins(int v)
    {
        Game.Load(1, v, ("fakeLevel2", 3));
        var blocks = Game.Blocks;
        Assert.All(blocks, b => Assert.True(b.activeSelf));
        Game.Contact(Game.Hole, "OnTriggerExit", blocks[0]);
        Game.Contact(Game.Hole, "OnTriggerExit", blocks[1]);
        // Each block leaving the hole adds 10, so two make "20"; two of three blocks then show as
        // "66%", so the percentage is cut down rather than rounded to 67.
        Assert.Equal("20", Level.currentScore.text);
        Assert.False(blocks[0].activeSelf);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "PlusScore(Clone)");
        Host.Frames(2);
        Assert.Equal("66%", Game.Find<ZALRODEX_ManagerNEW>().textProcent.text);
        Assert.True(Game.Find<PanelUI>().sl.fillAmount > 0.05f);

        // The third block wins. Level2 is placed at z 40 and nextUI appears between 0.9 and 1.1 s,
        // with best "Best: 30", "Level 3" and score pref 30.
        Game.Contact(Game.Hole, "OnTriggerExit", blocks[2]);
        Assert.True(Admins.ads.win);
        var next = Object.FindObjectsOfType<LevelInfo>().Single(l => l.name == "Level2(Clone)");
        Assert.Equal(40, next.transform.position.z, 3);
        Host.Run(0.9f);
        Assert.False(Admins.ads.nextUI.activeSelf);
        Host.Run(0.2f);
        Assert.True(Admins.ads.nextUI.activeSelf);
        Assert.Equal("Best: 30", Level.bestScore.text);
        Assert.Equal("Level 3", Level.numlevel.text);
        Assert.Equal(30, PlayerPrefs.GetFloat("score"));
        Game.NoErrors();
    }

    [Theory]
    [InlineData(8, 12, 2, false, null)] [InlineData(0, 12, 12, true, null)] [InlineData(0, 12, 6, false, null)] [InlineData(0, 12, 12, false, "Level2")]
    [InlineData(0, 1, 12, false, "Learn2")] [InlineData(1, 2, 12, false, "Level1")] [InlineData(1, 2, 2, false, "Level1")] [InlineData(8, 12, 11, false, "Level2")]
    public void WinPreloadsTheNextLevelButNotOnNinthNextSettingAndBb2Levels(int level, int fakeLevel2, int v, bool nextSetting, string preloaded)
    {
        // Row values are level, fakeLevel2, second argument, nextSetting and the expected
        // preloaded name, where null means nothing is preloaded; for example fakeLevel2 1 preloads
        // Learn2, and level 8 with 12 preloads nothing.
        Game.Load(1, v, ("fakeLevel2", fakeLevel2), ("level", level));
        Game.Find<LevelInfo>().nextSetting = nextSetting;
        Level.WinStart();
        // Only a level beyond z 1 counts as preloaded, and SingleOrDefault also requires that
        // there is at most one.
        Assert.Equal(preloaded, Object.FindObjectsOfType<LevelInfo>().SingleOrDefault(l => l.transform.position.z > 1)?.name.Replace("(Clone)", ""));
        Host.Run(1.1f);
        Assert.True(Admins.ads.nextUI.activeSelf);
        Game.NoErrors();
    }

    [Fact]
    public void WinOnTheLastBigLevelPreloadsTheFirstLevelAgain()
    {
        Game.Load(1, 8, ("fakeLevel2", 12), ("level", 4));
        // Cuts bigLevelsBB1 to five entries so that level 4 is the last, and the win is expected
        // to preload Level2.
        Game.Find<AsyncArrays>().bigLevelsBB1 = Scenes.Levels.Take(5).ToArray();
        Level.WinStart();
        Assert.Contains(Object.FindObjectsOfType<LevelInfo>(), l => l.name == "Level2(Clone)" && l.transform.position.z > 1);
        Game.NoErrors();
    }

    [Theory]
    [InlineData(12, 4, true)] [InlineData(12, 5, false)] [InlineData(2, 5, true)] [InlineData(2, 4, false)]
    public void WinShowsTheFortuneWheelOnWheelLevels(int v, int level, bool fortune)
    {
        // With 12 the wheel shows on level 4 but not on 5; with 2 it is the other way round, and
        // nextUI shows whenever the wheel does not.
        Game.Load(1, v, ("fakeLevel2", 12), ("level", level));
        Level.WinStart();
        Host.Run(1.1f);
        Assert.Equal(fortune, Admins.ads.fortune.activeSelf);
        Assert.Equal(!fortune, Admins.ads.nextUI.activeSelf);
        // Comparing with true makes a missing Fortune count as hidden.
        Assert.Equal(fortune, Game.Find<Fortune>()?.spinBBtn.activeInHierarchy == true);
    }

    [Fact]
    public void ACoinAddsASavedCrystal()
    {
        // 4999 plus one coin reaches 5000, which displays as "INFINITY" and sets the "anim"
        // trigger.
        Game.Load(1, 12, ("crystals", 4999));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Coin"));
        Assert.Equal(5000, PlayerPrefs.GetInt("crystals"));
        Assert.Equal("INFINITY", Level.crystalsTxt.text);
        Assert.Contains("anim", Level.crystalsTxt.GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void QuickBlocksShowAPerfectText()
    {
        Game.Load(1, 12);
        var perfect = PerfectManager.manager;
        // With perfectZone at (5, 5), five quick CubeAdd calls show no text, the sixth shows
        // exactly one, and half a second later count is back at 0.
        perfect.perfectZone = new Vector2(5, 5);
        for (int i = 0; i < 5; i++) Level.CubeAdd();
        Assert.DoesNotContain(perfect.texts, t => t.activeSelf);
        Level.CubeAdd();
        Assert.Single(perfect.texts, t => t.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(0, perfect.count);
    }
}
