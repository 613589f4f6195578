/*
 * Exercises the BB2 game variant by building its scene in code: Build creates the canvas, admin,
 * shop, hole, magnet, panel and parameter objects, and Level turns a prefab into a level asset
 * rooted at BB2.LevelInfo, all registered as scene 4 through Load. Each test calls Load with the
 * prefs it needs, which resets the engine, writes those prefs and loads the scene. The tests then
 * send trigger messages, advance time with Host.Run or Host.Frames, and read components back
 * through Lb, Ads and Game's finders. The static countlose is compared against its own earlier
 * value rather than a fixed number.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J13: the BB2 version, run from a scene that holds its components (the program has no route to it).</summary>
public class Bb2Tests
{
    /// <summary>
    /// Builds a level root with BB2.LevelInfo set to the given hole type, a boom radius of 3,
    /// pulsing bombs and two named materials, then moves every child of a fresh level prefab under
    /// it; power is passed on to LevelPrefab. The names "cubes" and "ring" are what the first test
    /// checks on the blocks and the hole rings.
    /// </summary>
    static GameObject Level(string name, Hole hole, bool power)
    {
        var root = Scenes.Go(name);
        var li = root.AddComponent<BB2.LevelInfo>();
        li.hole = hole; li.radiusOfBoom = 3; li.bombPulse = true;
        li.cubesColor = new Material(new Shader()) { name = "cubes" }; li.ringColor = new Material(new Shader()) { name = "ring" };
        var source = Scenes.LevelPrefab("source", power);
        // ToList copies the children first, because reparenting while iterating the transform
        // would change the list being walked. Afterwards the objects are direct children of the
        // root, which Game.InLevel needs because it searches only one level down.
        foreach (var t in source.transform.Cast<Transform>().ToList()) t.SetParent(root.transform);
        // The emptied source is removed, so only the root stands for the level.
        Object.Destroy(source);
        return root;
    }

    /// <summary>
    /// Scene builder that the engine runs when scene 4 loads; it wires every object and reference
    /// that the BB2 components read.
    /// </summary>
    static void Build()
    {
        // Set first because the later Scenes.Go and Scenes.Add calls that take Blank.Canvas as
        // parent need it to exist.
        Blank.Canvas = Scenes.Go("Canvas").transform;
        var cam = Scenes.Go("Camera");
        cam.AddComponent<CameraShaker>();
        var admins = Scenes.Add<BB2.Admins>("Admins");
        admins.canvas = Blank.Canvas.gameObject;
        // plusScore becomes an asset, and its Text label is then added as a child of that asset.
        admins.plusScore = Host.MakeAsset(Scenes.Go("PlusScore"));
        Scenes.Add<Text>("Label", admins.plusScore.transform);
        var shop = admins.ss = Scenes.Add<BB2.ShopSystem>("Shop");
        // Four skins with matching buy, select and selected objects, one for each index 0 to 3,
        // which MenuPagesAndShop addresses by skin id.
        shop.skins = Enumerable.Range(0, 4).Select(i => Host.MakeAsset(Scenes.Go("Skin" + i))).ToArray();
        shop.buy = Enumerable.Range(0, 4).Select(i => Scenes.Go("Buy" + i, Blank.Canvas)).ToArray();
        shop.select = Enumerable.Range(0, 4).Select(i => Scenes.Go("Select" + i, Blank.Canvas)).ToArray();
        shop.selected = Enumerable.Range(0, 4).Select(i => Scenes.Go("Selected" + i, Blank.Canvas)).ToArray();
        shop.parent = Scenes.Go("SkinParent").transform;
        // The hole carries a trigger collider and the name "Hole", so Game.Hole finds it as the
        // object that trigger messages are sent to.
        var lb = Scenes.Add<BB2.LevelBased>("Hole");
        lb.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // One study level and two play levels: fakeLevel2 1 is expected to pick Study, and 3 to
        // pick Level0 with the unitaz hole and power pickups.
        lb.studyLevels = new[] { Host.MakeAsset(Level("Study", Hole.standard, false)) };
        lb.levelPrefabs = new[] { Host.MakeAsset(Level("Level0", Hole.unitaz, true)), Host.MakeAsset(Level("Level1", Hole.standard, false)) };
        // LevelBased and the shop share one Text, so the crystal count shows in the same place
        // after a coin or a purchase.
        lb.crystalsTxt = shop.crystalsTxt = Scenes.Add<Text>("Crystals", Blank.Canvas);
        lb.crystalsTxt.gameObject.AddComponent<Animator>();
        lb.ps = (ParticleSystem)Blank.Make(typeof(ParticleSystem), "Particles");
        lb.boomwave = Host.MakeAsset(Scenes.Go("Wave")); lb.sphere = Host.MakeAsset(Scenes.Go("Sphere"));
        Blank.Fill(lb);
        var magnet = Scenes.Add<BB2.Magnite>("Magnet", lb.transform);
        magnet.ps = Scenes.Go("Power", magnet.transform);
        magnet.ps.AddComponent<ParticleSystem>();
        Scenes.Go("Glow", magnet.ps.transform).AddComponent<ParticleSystem>();
        Blank.Fill(magnet);
        var inside = Scenes.Add<BB2.ObjectsCtrl>("Inside");
        // Objects entering "Inside" are expected to move to layer 10, which
        // PanelParametersAndObjectsCtrl checks.
        inside.LayerOnEnter = 10; inside.LayerOnExit = 0;
        var perfect = Scenes.Add<PerfectManager>("Perfect");
        perfect.animation = perfect.gameObject.AddComponent<Animation>();
        perfect.texts.Add(Scenes.Go("PerfectText"));
        var panel = Scenes.Add<BB2.PanelUI>("Panel", Blank.Canvas);
        for (int i = 0; i < 3; i++) Scenes.Add<Text>("Text" + i, panel.transform);
        Blank.Fill(panel, Scenes.Add<BB2.Parameters>("Parameters"), admins, shop);
        // Created with the tag "bonusLevel" and no parent.
        Scenes.Go("Bonus", null, "bonusLevel").AddComponent<Animation>();
    }

    /// <summary>
    /// Loads scene 4 with "v" left unset. Build is registered as setup, which runs after Game's own
    /// scenes are registered and before the prefs are written and the scene loads.
    /// </summary>
    static void Load(params (string, int)[] prefs) => Game.Load(4, null, () => Host.RegisterScene(4, "BB2", Build), prefs);
    static BB2.LevelBased Lb => Game.Find<BB2.LevelBased>();
    /// <summary>
    /// Read on each use, so it reflects the instance from the latest load.
    /// </summary>
    static BB2.Admins Ads => BB2.Admins.ads;

    [Fact]
    public void LevelSpawnsWithItsHoleColoursPulsesAndMagnet()
    {
        // fakeLevel2 picks the level: 1 gives the study level, 3 the first play level.
        Load(("fakeLevel2", 1));
        Assert.Equal("Study(Clone)", Game.Find<BB2.LevelInfo>().name);
        Load(("fakeLevel2", 3));
        var li = Game.Find<BB2.LevelInfo>();
        Assert.Equal("Level0(Clone)", li.name);
        // Level0's unitaz hole is shown and the standard hole is hidden.
        Assert.True(Lb.unitaz.activeSelf && !Lb.standardHole.activeSelf);
        Assert.StartsWith("ring", Lb.polya[0].sharedMaterial.name);
        Assert.All(Game.Blocks, b => Assert.StartsWith("cubes", b.GetComponent<MeshRenderer>().sharedMaterial.name));
        Assert.NotNull(Game.InLevel("Bomb").GetComponent<BB2.Pulse>());
        Assert.NotNull(Game.InLevel("Power").GetComponent<BB2.Pulse>());
        // Any engine error logged during either load fails the test.
        Game.NoErrors();
    }

    [Fact]
    public void BlocksScoreAndTheLastOneWins()
    {
        Load(("fakeLevel2", 3));
        // Every block leaving the hole adds to the score, 30 in all here, and the last one to
        // leave sets win.
        foreach (var b in Game.Blocks) Game.Contact(Game.Hole, "OnTriggerExit", b);
        Assert.Equal("30", Lb.currentScore.text);
        Assert.True(Ads.win);
        // After 1.1 s the next-level UI is shown and the best score is stored as a float.
        Host.Run(1.1f);
        Assert.True(Ads.nextUI.activeSelf);
        Assert.Equal(30, PlayerPrefs.GetFloat("bestScore"));
        // A coin entering the hole adds one crystal, both in the prefs and in the shared text.
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("crystals"));
        Assert.Equal("1", Lb.crystalsTxt.text);
    }

    [Fact]
    public void ABombLosesOnce()
    {
        Load(("fakeLevel2", 3));
        // Read first because the counter is static; the assertion then expects one step up,
        // wrapping at 6.
        int losses = BB2.LevelBased.countlose;
        Game.Contact(Game.Hole, "OnTriggerExit", Game.Blocks[0]);
        // The bomb is sent twice, and the single step in countlose shows that the second entry is
        // ignored.
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Bomb"));
        Host.Run(0.8f);
        Assert.True(Ads.loseUI.activeSelf);
        // One block out before the bomb reads as 33.33% cleared, a third of the level's blocks.
        Assert.Equal("CLEARED: 33.33%", Lb.loseCleared.text);
        Assert.Equal((losses + 1) % 6, BB2.LevelBased.countlose);
    }

    [Fact]
    public void ThirtyFiveQuickHitsSwitchThePowerModeOnOnce()
    {
        Load(("fakeLevel2", 3));
        var magnet = Game.Find<BB2.Magnite>();
        var block = Game.Blocks[0];
        // 35 entries of the same block within one frame turn the magnet's range on, scaled to 1.9
        // by 0.09 by 1.9.
        for (int i = 0; i < 35; i++) Game.Contact(Game.Hole, "OnTriggerEnter", block);
        Assert.True(magnet.RangeActive);
        Assert.Equal(new Vector3(1.9f, 0.09f, 1.9f), magnet.transform.localScale);
        // After 5.3 s the range is off again, and 40 more hits do not restart it, so the mode
        // fires once per level.
        Host.Run(5.3f);
        Assert.False(magnet.RangeActive);
        for (int i = 0; i < 40; i++) Game.Contact(Game.Hole, "OnTriggerEnter", block);
        Assert.False(magnet.RangeActive);
    }

    [Fact]
    public void APowerPickupDetonatesTheBombs()
    {
        Load(("fakeLevel2", 3));
        // Picking up Power gives the bomb the LevelInfo boom radius of 3, and within 1 s no
        // "Bomb"-tagged object is left.
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Power"));
        Assert.Equal(3, Game.Find<BB2.BoomBomb>().radius);
        Host.Run(1);
        Assert.Empty(Game.Tagged("Bomb"));
    }

    [Fact]
    public void RestartNextMovesToANewWorldEveryNineLevels()
    {
        // With level 8 and fakeLevel2 9, RestartNext moves fakeLevel2 to 10 and level to 9, and
        // sets scene to 1. The statics are set so that they agree with the prefs.
        Load(("fakeLevel2", 9), ("fakelevel", 9), ("level", 8));
        BB2.LevelBased.level = 8; BB2.LevelBased.levels = 20;
        Ads.RestartNext();
        Assert.Equal(10, PlayerPrefs.GetInt("fakeLevel2"));
        Assert.Equal(9, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("scene"));
        // Two frames let the reload run, after which the game object is shown and the start UI
        // hidden.
        Host.Frames(2);
        Assert.True(Ads.game.activeSelf && !Ads.startUI.activeSelf);

        // With fakeLevel2 back at 1, level resets to 0 and plusScene is set to 1.
        PlayerPrefs.SetInt("fakeLevel2", 1);
        Ads.RestartNext();
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("plusScene"));
        // A stored scene of 13 wraps to 0 when restarting from level 3 of 20.
        PlayerPrefs.SetInt("scene", 13);
        BB2.LevelBased.level = 3; BB2.LevelBased.levels = 20;
        Ads.RestartNext();
        Assert.Equal(0, PlayerPrefs.GetInt("scene"));
    }

    [Fact]
    public void RestartLoseZeroAndRestart()
    {
        Load(("fakeLevel2", 3), ("crystals", 4));
        // RestartLose reloads without the start UI, while Restart brings it back after two frames.
        Ads.RestartLose();
        Host.Frames(2);
        Assert.False(Ads.startUI.activeSelf);
        Ads.Restart();
        Host.Frames(2);
        Assert.True(Ads.startUI.activeSelf);
        // A non-null arr lets the test see RestartZero clear it, along with the crystals key.
        BB2.Admins.arr = new int[3];
        Ads.RestartZero();
        Assert.False(PlayerPrefs.HasKey("crystals"));
        Assert.Null(BB2.Admins.arr);
    }

    [Fact]
    public void MenuPagesAndShop()
    {
        Load(("crystals", 150));
        // Two moves reach each end, hiding the right arrow on the last page and the left arrow on
        // the first.
        Ads.PageRight(); Ads.PageRight();
        Assert.False(Ads.rightArrow.activeSelf);
        Ads.PageLeft(); Ads.PageLeft();
        Assert.False(Ads.leftArrow.activeSelf);
        var shop = Ads.ss;
        // Skin 0 is owned from the start.
        Assert.Equal(1, PlayerPrefs.GetInt("skin0"));
        // At a price of 100, buying skin 2 with 150 crystals leaves 50 and selects it. Buying skin
        // 3 with the remaining 50 is refused, so no skin3 key is written.
        shop.SkinPrice(100);
        shop.BuySkin(2);
        Assert.Equal("50", shop.crystalsTxt.text);
        Assert.Equal(2, PlayerPrefs.GetInt("selectSkinId"));
        shop.BuySkin(3);
        Assert.False(PlayerPrefs.HasKey("skin3"));
        // Choosing skin 0 leaves exactly one Skin0 clone under parent after a frame.
        shop.SetSkin(0);
        Host.Frame();
        Assert.Equal("Skin0(Clone)", shop.parent.Cast<Transform>().Single().name);
    }

    [Fact]
    public void PanelParametersAndObjectsCtrl()
    {
        // With fakeLevel2 3 and world 1, the panel shows level 3 and gives slot two the
        // currentMirok sprite.
        Load(("fakeLevel2", 3), ("fakelevel", 3), ("level", 0), ("world", 1));
        var panel = Game.Find<BB2.PanelUI>();
        Assert.Equal("3", panel.levelCurrent.text);
        Assert.Same(panel.currentMirok, panel.two.sprite);
        var p = Game.Find<BB2.Parameters>();
        Assert.True(Ads.sound && Ads.vibro);
        // Each toggle writes 0 to its pref and clears its flag on Admins; the vibro button
        // switches to its off sprite.
        p.SoundChange(); p.VibroChange();
        Assert.Equal(0, PlayerPrefs.GetInt("sound") + PlayerPrefs.GetInt("vibro"));
        Assert.False(Ads.sound || Ads.vibro);
        Assert.Same(p.vibroOff, p.vibroButton.sprite);
        var inside = Game.Named("Inside");
        var bomb = Game.InLevel("Bomb");
        // Made kinematic first, so the test can see ObjectsCtrl make it dynamic again, move it to
        // layer 10 and unparent it.
        bomb.GetComponent<Rigidbody>().isKinematic = true;
        Game.Contact(inside, "OnTriggerEnter", bomb);
        Assert.True(bomb.layer == 10 && bomb.transform.parent == null && !bomb.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void DetonatorControlFollowsTheWaypointsFromIndexOneAtCappedSpeed()
    {
        Load(("fakeLevel2", 3));
        var li = Game.Find<BB2.LevelInfo>();
        // Gravity is off, so only the control's velocity moves the detonator.
        li.rb = new GameObject("Detonator").AddComponent<Rigidbody>();
        li.rb.useGravity = false;
        li.pointsParent = new GameObject("Points");
        new GameObject("P1").transform.SetParent(li.pointsParent.transform);
        // The single point P1 at z 6 is the target; GetPoints is called by hand once the fields
        // are set.
        li.pointsParent.transform.GetChild(0).position = new Vector3(0, 0, 6);
        var d = li.pointsParent.AddComponent<BB2.DetonatorControl>();
        d.li = li;
        d.GetPoints();
        Host.Run(2);
        // After 2 s the speed is 1 (to 3 places), and almost all of it points along +z, toward P1.
        Assert.Equal(1, li.rb.velocity.magnitude, 3);
        Assert.True(li.rb.velocity.z > 0.9f);
    }

    [Fact]
    public void ControlDragsTheHoleWithinItsBoundsAndRingsPullItBack()
    {
        Load(("fakeLevel2", 3));
        // The hole is built by hand with a kinematic rigidbody and a target transform; Ads.move
        // lets input move it.
        var hole = new GameObject("Player");
        var control = hole.AddComponent<BB2.Control>();
        control.rb = hole.AddComponent<Rigidbody>(); control.rb.isKinematic = true;
        control.invGO = new GameObject("Target").transform;
        Ads.move = true;
        // From screen point 540,960 the held mouse moves 20 px per frame for 60 frames, 1200 px to
        // the right in all. The target still ends between x 1 and 4, so the drag is bounded, and
        // the hole follows past x 1.
        Input.mousePosition = new Vector3(540, 960);
        Input.PressMouse(0);
        for (int i = 0; i < 60; i++) { Input.mousePosition += new Vector3(20, 0); Host.Frame(); }
        Assert.InRange(control.invGO.position.x, 1, 4);
        Assert.True(hole.transform.position.x > 1);
        Input.ReleaseMouse(0);
        var ringIn = new GameObject("RingIn") { tag = "ringIn" }; ringIn.AddComponent<BoxCollider>();
        var ring = new GameObject("Ring") { tag = "ring" }; ring.AddComponent<BoxCollider>();
        // Entering ringIn records the hole's position. Staying in ring then puts the target back
        // there, which the test shows by first moving it to (0, 0, -3).
        Game.Contact(hole, "OnTriggerEnter", ringIn);
        var inside = hole.transform.position;
        control.invGO.position = new Vector3(0, 0, -3);
        Game.Contact(hole, "OnTriggerStay", ring);
        Assert.Equal(inside, control.invGO.position);
    }

    [Fact]
    public void HelpersMoveScaleDestroyAndDrawTheFrameRate()
    {
        Load(("fakeLevel2", 3));
        var mover = new GameObject("Mover");
        // Kept inactive while its fields are set, so the component's start-up code sees points and
        // empty once SetActive(true) runs.
        mover.SetActive(false);
        var move = mover.AddComponent<BB2.MoveToPoint>();
        // Moving from A at the origin toward B at x 10, the mover is at about x 4 after 1 s.
        move.points = new[] { new GameObject("A").transform, new GameObject("B").transform };
        move.points[1].position = new Vector3(10, 0, 0);
        move.empty = new GameObject("Empty").transform;
        var lerp = new GameObject("Lerp").AddComponent<BB2.CollisionLerp>();
        // Scale starts at zero and grows past 0.9 within 1 s.
        lerp.transform.localScale = Vector3.zero;
        var gone = new GameObject("Gone").AddComponent<BB2.Destroyer>();
        // With 0.5 s to live, the Destroyer's object is gone after 1 s; the check uses == null, as
        // destroyed engine objects compare.
        gone.timeToDestroy = 0.5f;
        new GameObject("Fps").AddComponent<BB2.FPSMeter>();
        mover.SetActive(true);
        Host.Run(1);
        Assert.Equal(4, mover.transform.position.x, 0);
        Assert.True(lerp.transform.localScale.x > 0.9f);
        Assert.True(gone == null);
        // At the host's frame rate, the meter's label reads about 16 ms at 60 fps.
        Assert.Matches(@"^16\.\d ms \(60 fps\)$", GUI.LastLabel);
    }
}
