/*
 * Opens the fortune wheel, the hole-upgrade panel, the settings and the room theming in the level
 * scene, then checks the prefs, UI state and materials that each one sets. OpenWheel loads with 12
 * and the given prefs and activates the wheel panel before the Fortune component is looked up. The
 * fortune pref picks the wheel slot: the tests show it setting the end angle and the prize, and
 * rising by one after a spin. VoodooSauce.VideoAvailable is static, so it is turned off only
 * around the calls that must fail and turned on again afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J9: the fortune wheel; J10: hole upgrades; J11: settings; J12: room theming.</summary>
public class RewardTests
{
    static Fortune Wheel => Game.Find<Fortune>();

    static Fortune OpenWheel(params (string, int)[] prefs)
    {
        Game.Load(1, 12, prefs);
        Admins.ads.fortune.SetActive(true);
        return Wheel;
    }

    [Fact]
    public void SpinEasesToFourTurnsPlusTheSlotAndPaysIt()
    {
        var wheel = OpenWheel(("crystals", 1), ("fortune", 2));
        wheel.Spin();
        Assert.False(wheel.spinBBtn.activeSelf);
        // fortune 2 aims at -20; the spin is still running at 3 s and done by 8 s, past 1418
        // degrees, which matches four turns plus the slot (1440 - 20 = 1420).
        Assert.Equal(-20, wheel.endRotate);
        Host.Run(3);
        Assert.False(wheel.winPanel.activeSelf);
        Host.Run(5);
        Assert.True(wheel.winPanel.activeSelf);
        // This slot pays 15, so crystals go from 1 to 16 and fortune from 2 to 3; two more seconds
        // pay nothing further.
        Assert.Equal("15", wheel.gift.text);
        Assert.Equal(16, PlayerPrefs.GetInt("crystals"));
        Assert.Equal(3, PlayerPrefs.GetInt("fortune"));
        Assert.True(wheel.currentRotate > 1418);
        Assert.True(wheel.nextRev.activeSelf && !wheel.nextUi.activeSelf && wheel.spinAd.activeSelf && wheel.nextBttn.activeSelf);
        int crystals = PlayerPrefs.GetInt("crystals");
        Host.Run(2);
        Assert.Equal(crystals, PlayerPrefs.GetInt("crystals"));
    }

    [Fact]
    public void TheSkinSlotAwardsASkinAndNextSettingLevelsShowTheNextButton()
    {
        // fortune 4 is the skin slot: selectSkinId lands in 1 to 3, winFortune gets one child, and
        // the nextSetting level makes nextUi show.
        var wheel = OpenWheel(("fortune", 4));
        Game.Find<LevelInfo>().nextSetting = true;
        wheel.Spin();
        Host.Run(8);
        Assert.True(wheel.winSkin.activeSelf);
        Assert.InRange(PlayerPrefs.GetInt("selectSkinId"), 1, 3);
        Assert.Single(Game.Find<ShopSystem>().winFortune.transform.Cast<Transform>());
        Assert.True(wheel.nextUi.activeSelf);
    }

    [Fact]
    public void TheWheelWrapsAfterEightAndSpinAdSpinsAgainAfterAVideo()
    {
        var wheel = OpenWheel(("fortune", 8), ("crystals", 0));
        wheel.Spin();
        // fortune 8 aims at 10 and pays 5; SpinAd then resets currentRotate to 0, hides the
        // panels, aims at 145 and pays 2 more, giving 7.
        Assert.Equal(10, wheel.endRotate);
        Host.Run(8);
        Assert.Equal(5, PlayerPrefs.GetInt("crystals"));
        wheel.SpinAd();
        Assert.False(wheel.spinAd.activeSelf || wheel.winPanel.activeSelf || wheel.nextRev.activeSelf);
        Assert.Equal(0, wheel.currentRotate);
        Assert.Equal(145, wheel.endRotate);
        Host.Run(8);
        Assert.Equal(7, PlayerPrefs.GetInt("crystals"));
    }

    static UpgradeHole Upgrade => Object.FindObjectsOfType<UpgradeHole>().Single();

    [Fact]
    public void HoleUpgradesOfVersionNine()
    {
        Game.Load(1, 9, ("crystals", 11));
        // With 9 the size pref starts at 2.4, and both holes are scaled to (2.4, 3.5, 2.4).
        Assert.Equal(2.4f, PlayerPrefs.GetFloat("sizeHole"));
        Assert.Equal(new Vector3(2.4f, 3.5f, 2.4f), Upgrade.hole.localScale);
        Assert.Equal(new Vector3(2.4f, 3.5f, 2.4f), Upgrade.hole2.localScale);
        // The crystal upgrade costs 10 (11 to 1) and adds 0.1 to the size; with only 9 crystals
        // nothing changes.
        Upgrade.SizeUp(true);
        Assert.Equal(1, PlayerPrefs.GetInt("crystals"));
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("sizeHole"), 4);
        Assert.Equal(2.5f, Upgrade.hole.localScale.x, 4);
        PlayerPrefs.SetInt("crystals", 9);
        Upgrade.SizeUp(true);
        Assert.Equal(9, PlayerPrefs.GetInt("crystals"));
        // With no video the upgrade changes nothing; with video it adds 0.2, taking 2.5 to 2.7,
        // and logs the watched video.
        VoodooSauce.VideoAvailable = false;
        Upgrade.SizeUp(false);
        VoodooSauce.VideoAvailable = true;
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("sizeHole"), 4);
        Upgrade.SizeUp(false);
        Assert.Equal(2.7f, PlayerPrefs.GetFloat("sizeHole"), 4);
        Assert.True(Game.Logged("rewarded video watched"));
        // The crystal ad adds 10, taking 9 to 19.
        Upgrade.PlusCrystalsAd();
        Assert.Equal(19, PlayerPrefs.GetInt("crystals"));
        Assert.True(Upgrade.upgrCrystals.interactable);
        // Five more video upgrades leave the crystal button interactable, and the sixth disables
        // it.
        for (int i = 0; i < 5; i++) Upgrade.SizeUp(false);
        Assert.True(Upgrade.upgrCrystals.interactable);
        Upgrade.SizeUp(false);
        Assert.False(Upgrade.upgrCrystals.interactable);
        // A fresh load with only crystals preset shows UpgradeMain's hole back at 2.4.
        Game.Load(1, 9, ("crystals", 11));
        Assert.Equal(2.4f, Game.Find<UpgradeMain>().hole.localScale.x);
    }

    [Fact]
    public void OtherVersionsHideTheUpgradePanel()
    {
        // Other values of the second argument have no UpgradeHole and never write sizeHole.
        Game.Load(1, 12);
        Assert.Null(Game.Find<UpgradeHole>());
        Assert.False(PlayerPrefs.HasKey("sizeHole"));
    }

    [Fact]
    public void SettingsStoreSoundAndVibrationAndFlipThem()
    {
        Game.Load(1, 12);
        var p = Game.Find<Parameters>();
        // Both prefs default to 1 with the on sprites; each Change call flips the pref, the sprite
        // and the Admins.ads flag, and a load with sound 0 starts muted.
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("vibro"));
        Assert.Same(p.soundOn, p.soundButton.sprite);
        Assert.Same(p.vibroOn, p.vibroButton.sprite);
        Assert.True(Admins.ads.sound && Admins.ads.vibro);
        p.SoundChange();
        p.VibroChange();
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("vibro"));
        Assert.Same(p.soundOff, p.soundButton.sprite);
        Assert.Same(p.vibroOff, p.vibroButton.sprite);
        Assert.False(Admins.ads.sound || Admins.ads.vibro);
        p.SoundChange();
        Assert.Same(p.soundOn, p.soundButton.sprite);
        Assert.True(Admins.ads.sound);
        Game.Load(1, 12, ("sound", 0));
        Assert.False(Admins.ads.sound);
    }

    [Fact]
    public void RoomsThemeTheLevel()
    {
        // scene2 4 selects room 1, so only rooms[1] is active and its materials, fog colour and
        // particle colour are applied.
        Game.Load(1, 12, ("scene2", 4));
        var rooms = RoomS.inst;
        var room = rooms.rooms[1];
        Assert.Equal(1, rooms.roomID);
        Assert.True(room.gameObject.activeSelf && !rooms.rooms[0].gameObject.activeSelf);
        Assert.Same(room.plane, rooms.mrPlane.sharedMaterial);
        Assert.Same(room.plane, rooms.mrVirez2.sharedMaterial);
        Assert.All(rooms.planes1.Concat(rooms.planes2), r => Assert.Same(room.hole, r.sharedMaterial));
        Assert.Same(room.holeTube, Game.Tagged("pipeMR")[0].GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Same(room.holeTube, Game.Tagged("pipeMR2")[0].GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal(room.fogColor, RenderSettings.fogColor);
        // blocksMaterial[0] takes the room's diffuse colour under _ColorMain, and
        // blocksMaterial[2] takes its global value under _GlobalLightIntensity.
        Assert.Equal(room.diffuseMaterialColor, rooms.blocksMaterial[0].GetColor("_ColorMain"));
        Assert.Equal(room.global, rooms.blocksMaterial[2].GetFloat("_GlobalLightIntensity"));
        Assert.Equal(room.finPart, rooms.ps.startColor);
    }
}
