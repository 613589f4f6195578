/*
 * Plays the hole-and-spheres mode in scene 2, with the level and its label number seeded through
 * PlayerPrefs. Collisions are driven by Game.Contact, which sends a trigger message to the hole's
 * EnterTrigger or another trigger object. The game static is cleared before every load, so each
 * test gets the instance of the scene it just loaded. The tests follow a level from menu to play,
 * through counting spheres and passing or dying on a bomb, then to the revive offer and the
 * reload. They also cover the menu steps, the colour schemes and the camera fit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J15: the hole-and-spheres mode (scene 2).</summary>
public class SpheresTests
{
    static ZALRODEX_GameBehavior Game2 => ZALRODEX_GameBehavior.instance;
    static ZALRODEX_Control Hole => ZALRODEX_Control.controll;
    /// <summary>
    /// This is the hole's child that receives sphere and bomb contacts. It is found by name, so
    /// renaming the object breaks every contact test.
    /// </summary>
    static GameObject Enter => Hole.transform.Cast<Transform>().First(t => t.name == "EnterTrigger").gameObject;
    static GameObject[] Spheres => Game2.currentLevel.spheres.Select(s => s.gameObject).ToArray();
    static GameObject Bomb => Game2.currentLevel.transform.Cast<Transform>().First(t => t.name == "Bomb").gameObject;

    /// <summary>
    /// "level_id" chooses the level prefab, while "level_id_text" drives only the shown number,
    /// which is one higher.
    /// </summary>
    static void Load(int levelId = 0, int levelText = 0)
    {
        ZALRODEX_GameBehavior.instance = null;
        Game.Load(2, 3, ("level_id", levelId), ("level_id_text", levelText));
    }

    [Fact]
    public void TheSavedLevelLoadsWithAColourSchemeAndItsLabels()
    {
        // Text 6 must show "7", "8" and "Level 7". Level 1 has 5 spheres, so the slider maximum is
        // 5.
        Load(1, 6);
        Assert.Equal("SpheresLevel1(Clone)", Game2.currentLevel.name);
        Assert.Equal("7", Game2.thisLevelText.text);
        Assert.Equal("8", Game2.nextLevelText.text);
        Assert.Equal("Level 7", Game2.menuLevelText.text);
        Assert.Same(Game2.managerColor.colors[Game2.idColorScheme].colorHole, Hole.meshColor.sharedMaterial);
        Assert.Equal(5, Game2.sliderLevel.maxValue);
        // Id 3 is past the three levels, so the level id must fall back to 0 without logging
        // errors.
        Load(3, 3);
        Assert.Equal(0, Game2.levelID);
        Game.NoErrors();
    }

    [Fact]
    public void StartGameAfterATenthShowsTheGamePanelAndTheHoleFollowsTheDrag()
    {
        Load();
        // StartGame in the first frame must leave the menu up. After 0.1 s it switches to the game
        // panel.
        Game2.StartGame();
        Assert.Equal(GameState.Menu, Game2.gameState);
        Host.Run(0.1f);
        Game2.StartGame();
        Assert.Equal(GameState.Game, Game2.gameState);
        Assert.True(Game2.panels[1].activeSelf && !Game2.panels[0].activeSelf);
        Input.mousePosition = new Vector3(540, 960);
        Input.PressMouse(0);
        // Two hundred frames of a +20, +20 pixel drag must move the hole's target into x 5–10 and
        // z 5–17.
        for (int i = 0; i < 200; i++) { Input.mousePosition += new Vector3(20, 20); Host.Frame(); }
        Input.ReleaseMouse(0);
        Assert.InRange(Hole.invGO.position.x, 5, 10);
        Assert.InRange(Hole.invGO.position.z, 5, 17);
        // After half a second the hole itself must have caught up with the target to within the
        // one-decimal precision of the assert.
        Host.Run(0.5f);
        Assert.Equal(Hole.invGO.position.x, Hole.transform.position.x, 1);
    }

    [Fact]
    public void SpheresInTheHoleAreCountedOnceAndTheOldestHidden()
    {
        Load();
        Game2.gameState = GameState.Game;
        var spheres = Spheres;
        // Enter followed by stay on the same sphere must count it once. The sphere is then
        // retagged, moved to layer 24 and shrunk to a scale between 0.55 and 1.
        Game.Contact(Enter, "OnTriggerEnter", spheres[0]);
        Game.Contact(Enter, "OnTriggerStay", spheres[0]);
        Assert.Equal(1, Game2.currentCountLevelBlock);
        Assert.Equal("Main Sphere", spheres[0].tag);
        Assert.Equal(24, spheres[0].layer);
        Assert.InRange(spheres[0].transform.localScale.x, 0.55f, 1);
        Host.Frame();
        Assert.Equal(1, Game2.sliderLevel.value);
        // Level 0 has 4 spheres, so one caught sphere is 1/4, which gives a slider value of 1 and
        // "25%".
        Assert.Equal("25%", Game2.procent.text);
        Game.Contact(Enter, "OnTriggerEnter", spheres[1]);
        Game.Contact(Enter, "OnTriggerEnter", spheres[2]);
        // Once three spheres are in, the first one caught must be inactive while the second still
        // shows.
        Assert.False(spheres[0].activeSelf);
        Assert.True(spheres[1].activeSelf);
    }

    [Fact]
    public void AllSpheresPassTheLevelAndReloadAfterSevenSecondsPastTheWrap()
    {
        Load();
        for (int level = 0; level < 4; level++)
        {
            // Levels cycle with period 3, and level n has 4 + n % 3 spheres. The fourth pass
            // therefore checks the wrap back to level 0.
            Assert.Equal("SpheresLevel" + level % 3 + "(Clone)", Game2.currentLevel.name);
            Assert.Equal(4 + level % 3, Spheres.Length);
            Game2.gameState = GameState.Game;
            foreach (var s in Spheres) Game.Contact(Enter, "OnTriggerEnter", s);
            Host.Frame();
            Assert.Equal(GameState.Passed, Game2.gameState);
            Assert.Equal((level + 1) % 3, PlayerPrefs.GetInt("level_id") % 3);
            Assert.True(Game2.additionalPanels[0].activeSelf);
            Host.Log.Clear();
            // 7.5 s after a pass, the interstitial must have shown and scene 2 must have reloaded.
            Host.Run(7.5f);
            Assert.True(Game.Logged("interstitial shown"));
            Assert.True(Game.Logged("Scene loaded: 2"));
        }
        Game.NoErrors();
    }

    [Fact]
    public void ABombEndsTheGameOnceWithTheReviveOffer()
    {
        Load();
        Game2.gameState = GameState.Game;
        Game.Contact(Enter, "OnTriggerEnter", Spheres[0]);
        Game.Contact(Enter, "OnTriggerEnter", Bomb);
        // One sphere of four was caught before the bomb, hence "25% Completed!".
        Assert.Equal("25% Completed!", Game2.loseProcent.text);
        Assert.Equal(GameState.Death, Game2.gameState);
        Host.Run(1.5f);
        // At 1.5 s the hole's sphere list must be empty and the caught sphere moved to layer 23.
        // After another 0.6 s the revive offer appears.
        Assert.Empty(Hole.spheres);
        Assert.Equal(23, Spheres[0].layer);
        Host.Run(0.6f);
        var rewive = Game2.ZALRODEX_Rewive;
        Assert.True(rewive.rewiveWindow.activeSelf && Game2.ReviveVideo.activeSelf);
        // The hole is moved away first, so ShowAndRevive is seen putting it back at its start
        // position.
        Hole.transform.position = new Vector3(3, 0, 3);
        rewive.ShowAndRevive();
        Assert.Equal(Hole.startPosition, Hole.transform.position);
        Assert.Equal(GameState.Game, Game2.gameState);
        Assert.True(rewive.TextNEWLife.activeSelf);
        // For nine seconds after a revive the game must stay in play, so the bomb does not end it
        // a second time.
        Host.Run(9);
        Assert.Equal(GameState.Game, Game2.gameState);
    }

    /// <summary>
    /// Without a video the lose panel must show by 2.1 s. With a video the revive window shows
    /// instead and has given way to the lose panel by 6.2 s.
    /// </summary>
    [Theory]
    [InlineData(false)] [InlineData(true)]
    public void TheBombShowsTheLosePanelWithoutAVideoOrOnceTheReviveTimesOut(bool video)
    {
        Load();
        VoodooSauce.VideoAvailable = video;
        Game2.gameState = GameState.Game;
        Game.Contact(Enter, "OnTriggerEnter", Bomb);
        Host.Run(2.1f);
        Assert.Equal(!video, Game2.additionalPanels[1].activeSelf);
        Assert.Equal(video, Game2.ZALRODEX_Rewive.rewiveWindow.activeSelf);
        Host.Run(4.1f);
        Assert.True(Game2.additionalPanels[1].activeSelf);
        Assert.False(Game2.ZALRODEX_Rewive.rewiveWindow.activeSelf);
    }

    [Fact]
    public void LevelAndColourSchemeStepsAndPanels()
    {
        Load();
        // Level ids wrap both ways: back from 0 gives 2, and next from 2 gives 0.
        Game2.BackLevel();
        Assert.Equal(2, Game2.levelID);
        Game2.NextLevel();
        Assert.Equal(0, Game2.levelID);
        Game2.ResetLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("level_id_text"));
        int scheme = Game2.idColorScheme;
        // Schemes cycle modulo 3. For scheme 0, next gives 1, and two backs give 2, which equals
        // (0 + 2) % 3.
        Game2.NextColorScheme();
        Assert.Equal((scheme + 1) % 3, Game2.idColorScheme);
        Game2.BackColorScheme(); Game2.BackColorScheme();
        Assert.Equal((scheme + 2) % 3, Game2.idColorScheme);
        Assert.Same(Game2.managerColor.colors[Game2.idColorScheme].colorBackground, Game2.managerColor.meshBackground[0].sharedMaterial);
        Game2.ShowPanel(2);
        Assert.True(Game2.panels[2].activeSelf && !Game2.panels[0].activeSelf);
        Game2.HidePanel();
        Assert.False(Game2.panels[2].activeSelf);
        // The canvas opens on panel 0. OpenPanel, both here and on ZALRODEX_ONOFF, must leave
        // exactly one panel active.
        var canvas = Game.Find<ZALRODEX_Canvas>();
        Assert.True(canvas.panels[0].activeSelf && !canvas.panels[1].activeSelf);
        canvas.OpenPanel(3);
        Assert.Single(canvas.panels, p => p.activeSelf);
        var onoff = Game.Named("Canvas").GetComponent<ZALRODEX_ONOFF>();
        onoff.OpenPanel(2);
        Assert.Single(onoff.panels, p => p.activeSelf);
    }

    [Fact]
    public void MagnetLayersAndTheBlastRecolourAndShrinkSpheres()
    {
        Load();
        var sphere = Spheres[0];
        var rb = sphere.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        var magnet = Game.Find<ZALRODEX_Magnite>();
        Game.Contact(magnet.gameObject, "OnTriggerStay", sphere);
        // A single stay in the magnet, starting from rest, must give a speed of 70 ×
        // fixedDeltaTime.
        Assert.Equal(70 * Time.fixedDeltaTime, rb.velocity.magnitude, 3);
        var layers = Game.Find<ZALRODEX_TriggerCollision>();
        Game.Contact(layers.gameObject, "OnTriggerEnter", sphere);
        // Entering the layer trigger puts a sphere on layer 22, and leaving it puts the sphere
        // back on 0.
        Assert.Equal(22, sphere.layer);
        Game.Contact(layers.gameObject, "OnTriggerExit", sphere);
        Assert.Equal(0, sphere.layer);
        sphere.GetComponent<ZALRODEX_Sphere>().Explosion();
        // The blast must drop the green channel of the main colour below 0.5 within 0.3 s and
        // disable the sphere within 5 s.
        Host.Run(0.3f);
        Assert.True(sphere.GetComponent<MeshRenderer>().material.GetColor("_ColorMain").g < 0.5f);
        Host.Run(5);
        Assert.False(sphere.activeSelf);
    }

    /// <summary>
    /// Only heights above 2160 get the larger margin and distance. For 1920 the row values go
    /// unused, and 0 and 1 are expected.
    /// </summary>
    [Theory]
    [InlineData(1920, 0.18f, 1.15f)] [InlineData(2400, 0.18f, 1.15f)] [InlineData(1600, 0, 1)]
    public void CameraMovesBackOnTallScreens(int height, float margin, float distance)
    {
        Host.Reset();
        Scenes.Register();
        Screen.height = height;
        Host.LoadScene(2);
        Host.Frames(2);
        var follow = Game.Find<ZALRODEX_Follow>();
        Assert.Equal(height > 2160 ? margin : 0, follow.distanceMargins);
        var fix = Game.Find<ZALRODEX_FixXX>();
        Assert.Equal(height > 2160 ? distance : 1, fix.distance);
        // The camera positions are checked as the base offsets scaled: (0, −5, 30) × distance, and
        // (center + offcet) × (1 + margin).
        Assert.Equal(new Vector3(0, -5, 30) * fix.distance, fix.transform.position);
        Assert.Equal((follow.center + follow.offcet) * (1 + follow.distanceMargins), follow.transform.position);
    }
}
