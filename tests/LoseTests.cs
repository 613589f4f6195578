/*
 * Drives scene 1 of the main version through losing. Bombs are sent into the hole as trigger
 * messages and time is advanced, then the tests check the lose screen, the revive window with its
 * video and premium paths, the closed-hole version and the Based component. Each test loads with v
 * 12 unless a theory passes another v; Level and Rewive find the scene's current components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J4: losing and reviving.</summary>
public class LoseTests
{
    static LevelBased Level => Game.Find<LevelBased>();
    static Rewive Rewive => Game.Find<Rewive>();

    [Fact]
    public void ABombWithNoVideoReadyShowsTheLoseScreen()
    {
        // With no video ready, the bomb leads to the lose screen between 0.6 and 0.8 s instead of
        // the revive window.
        Game.Load(1, 12, ("fakeLevel2", 3));
        VoodooSauce.VideoAvailable = false;
        Game.Contact(Game.Hole, "OnTriggerExit", Game.Blocks[0]);
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.6f);
        Assert.False(Admins.ads.loseUI.activeSelf);
        Host.Run(0.2f);
        Assert.True(Admins.ads.loseUI.activeSelf);
        // One block out scores 10, which is also the best score, and reads as 33.33% cleaned; the
        // score pref stays 0.
        Assert.Equal("10", Level.loseScore.text);
        Assert.Equal("Best: 10", Level.loseBest.text);
        Assert.Equal("CLEANED: 33.33%", Level.loseCleared.text);
        Assert.Equal(0, PlayerPrefs.GetFloat("score"));
        // Restored here; Game.Load also sets it to true on the next load.
        VoodooSauce.VideoAvailable = true;
        Game.NoErrors();
    }

    [Fact]
    public void WithAVideoReadyTheReviveWindowOpensAndTimesOutToTheLoseScreen()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.8f);
        // A ready video opens the revive window and sets lose.
        Assert.True(Rewive.rewiveWindow.activeSelf);
        Assert.True(Admins.ads.lose);
        // A second bomb during the window changes nothing. At 5.8 s the lose screen is still
        // hidden; by 7 s the window is closed and the lose screen shown.
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(5);
        Assert.False(Admins.ads.loseUI.activeSelf);
        Host.Run(1.2f);
        Assert.False(Rewive.rewiveWindow.activeSelf);
        Assert.True(Admins.ads.loseUI.activeSelf);
    }

    [Theory]
    [InlineData(12)] [InlineData(4)]
    public void PremiumReviveUsesOneAndClearsTheBombs(int v)
    {
        // Two premium revives are stored, and using one leaves 1.
        Game.Load(1, v, ("fakeLevel2", 3), ("premiumRevive", 2));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.8f);
        Rewive.UseRevivePremium();
        Assert.Equal(1, PlayerPrefs.GetInt("premiumRevive"));
        Assert.False(Admins.ads.lose);
        Assert.False(Rewive.rewiveWindow.activeSelf);
        Host.Run(0.5f);
        Assert.Empty(Game.Tagged("Bomb"));
        // Only at v 4 is a "Fuse" object left without a parent.
        Assert.Equal(v == 4, Game.Named("Fuse") != null && Game.Named("Fuse").transform.parent == null);
        Host.Run(6);
        Assert.False(Admins.ads.loseUI.activeSelf);
    }

    [Theory]
    [InlineData(true)] [InlineData(false)]
    public void ShowAndReviveClearsTheLossAfterTheVideoOrShowsTheLoseScreen(bool watched)
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.8f);
        // The flag is set only around the call, so its value at call time decides the path.
        // Watched clears lose and the bombs; not watched keeps lose set and shows the lose screen
        // within 7 s.
        VoodooSauce.VideoAvailable = watched;
        Rewive.ShowAndRevive();
        VoodooSauce.VideoAvailable = true;
        Assert.Equal(!watched, Admins.ads.lose);
        Host.Run(7);
        Assert.Equal(!watched, Admins.ads.loseUI.activeSelf);
        Assert.Equal(watched, Game.Tagged("Bomb").Length == 0);
    }

    /// <summary>Scene 1 switched to the closed version; its ObjectsCtrl restarted to read it.</summary>
    static GameObject ClosedHole()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        GameController.gameController.version = Vers.bb1Closed;
        var inside = Game.Named("HoleInside");
        inside.SendMessage("Start");
        return inside;
    }

    [Fact]
    public void ClosedVersionCountsBlocksEnteringAndABombThrowsThemOut()
    {
        var inside = ClosedHole();
        var blocks = Game.Blocks;
        // The contact is sent with the block's first child. The block itself becomes PlayerInside
        // on layer 10 and scores 10.
        Game.Contact(inside, "OnTriggerEnter", blocks[0].transform.GetChild(0).gameObject);
        Assert.Equal("PlayerInside", blocks[0].tag);
        Assert.Equal(10, blocks[0].layer);
        Assert.Equal("10", Level.currentScore.text);
        Game.Contact(inside, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.95f);
        // Velocity is zeroed just before the throw, so the upward velocity afterwards comes from
        // the bomb.
        blocks[0].GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(0.1f);
        Assert.Equal("Destoyed", blocks[0].tag);
        Assert.Equal(27, blocks[0].layer);
        Assert.NotNull(blocks[0].GetComponent<CubeScaller>());
        Assert.True(blocks[0].GetComponent<Rigidbody>().velocity.y > 0);
        // The lose screen is up by 2.15 s after the bomb, and the block is destroyed by 3.65 s.
        Host.Run(1.1f);
        Assert.True(Admins.ads.loseUI.activeSelf);
        Host.Run(1.5f);
        Assert.True(blocks[0] == null);
    }

    [Fact]
    public void ClosedVersionWinsWhenNoBlockIsLeft()
    {
        var inside = ClosedHole();
        // Every block entering leaves none outside, which sets win.
        foreach (var b in Game.Blocks) Game.Contact(inside, "OnTriggerEnter", b.transform.GetChild(0).gameObject);
        Assert.True(Admins.ads.win);
    }

    [Fact]
    public void BasedDetonatesItsBombsOnAPowerPickupAndHidesBlocksLeaving()
    {
        // With level 1 stored, Game.Load sets LevelBased.level to 1 before scene 1 loads.
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        var based = Game.Find<Based>();
        // A block leaving Based is hidden. A Power pickup sets the radius of its bombs to 4 and
        // clears them within 1 s.
        Game.Contact(based.gameObject, "OnTriggerExit", Game.Blocks[0]);
        Assert.False(Game.Blocks[0].activeSelf);
        Game.Contact(based.gameObject, "OnTriggerEnter", Game.InLevel("Power"));
        Assert.Equal(4, based.bombs[0].radius);
        Host.Run(1);
        Assert.Empty(Game.Tagged("Bomb"));
    }
}
