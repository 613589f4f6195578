/*
 * Unit tests for the idle mode. Each test calls Load, which resets the static goal counter and
 * loads level 4 with Build as its scene. The test then drives trigger contacts, frames or timed
 * runs, and checks stored PlayerPrefs values, UI text and object state. Because countToFinish is
 * static, the reset in Load keeps a goal raised by one test from leaking into the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J14: the idle mode, run from a scene that holds its components (the program has no route to it).</summary>
public class IdleTests
{
    /// <summary>
    /// The block has a Rigidbody and BoxCollider on its root and a second BoxCollider on a child
    /// named "change". The hole's triggers receive that child. Change reads it by index 0, so it
    /// must stay the first child.
    /// </summary>
    static GameObject Cube()
    {
        var cube = Scenes.Go("Cube", null, "Player");
        cube.AddComponent<Rigidbody>(); cube.AddComponent<BoxCollider>();
        Scenes.Go("change", cube.transform, "change").AddComponent<BoxCollider>();
        return cube;
    }

    static void Build()
    {
        Blank.Canvas = Scenes.Go("Canvas").transform;
        Scenes.Add<CameraShaker>("Camera");
        var admin = Scenes.Add<IdleAdmin>("IdleAdmin");
        // The first start is expected to store this 15 as "max", and the counter text shows it as
        // the "/15".
        admin.maxBlocks = 15;
        Blank.Fill(admin);
        var hole = Scenes.Add<IdleEnterExit>("Hole");
        // A block carries layer 10 while it is inside the hole and returns to layer 0 when it
        // leaves.
        hole.LayerOnEnter = 10; hole.LayerOnExit = 0;
        hole.ps = Host.MakeAsset(Scenes.Go("Blast"));
        var spawner = Scenes.Add<BlockSpawner>("Spawner");
        spawner.timeBlocksSpawn = -1;
        spawner.cube = Host.MakeAsset(Cube());
        spawner.bomb = Host.MakeAsset(Scenes.Go("IdleBomb", null, "Bomb"));
        spawner.redZone = Host.MakeAsset(Scenes.Go("RedZone"));
        spawner.redZone.AddComponent<IdelRedZOne>();
        spawner.parForAll = Scenes.Go("All").transform;
        // These three cubes sit at x = 0, 1 and 2 and are the blocks the tests pick through Cubes.
        for (int i = 0; i < 3; i++) Cube().transform.position = new Vector3(i, 0, 0);
    }

    /// <summary>
    /// The prefs pairs are passed to Game.Load as name/value pairs, for example ("max", 15).
    /// </summary>
    static void Load(params (string, int)[] prefs) { IdleAdmin.countToFinish = 0; Game.Load(4, null, () => Host.RegisterScene(4, "Idle", Build), prefs); }
    static IdleAdmin Admin => IdleAdmin.instance;
    static GameObject Change(GameObject cube) => cube.transform.GetChild(0).gameObject;
    /// <summary>
    /// Filtering on the name as well as the tag leaves out other objects tagged "Player" whose name
    /// is not "Cube".
    /// </summary>
    static GameObject[] Cubes => Game.Tagged("Player").Where(c => c.name == "Cube").ToArray();

    [Fact]
    public void FirstStartStoresTheUpgradesAndEachStartRaisesTheGoal()
    {
        Load();
        Assert.Equal(15, PlayerPrefs.GetInt("max"));
        Assert.Equal(1.6f, PlayerPrefs.GetFloat("time"));
        Assert.Equal(10, PlayerPrefs.GetInt("priceHole") + PlayerPrefs.GetInt("priceTime") - 10);
        Assert.Equal(10, IdleAdmin.countToFinish);
        Assert.Equal("0/15", Admin.countText.text);
        // Each Play raises the goal by 10: after two frames it goes from 10 to 20, and finishText
        // shows the new value.
        Admin.Play();
        Host.Frames(2);
        Assert.Equal(20, IdleAdmin.countToFinish);
        Assert.Equal("20", Admin.finishText.text);
    }

    [Fact]
    public void BlocksEnteringAndLeavingTheHoleAreCounted()
    {
        Load();
        var hole = Game.Named("Hole");
        var cube = Cubes[0];
        // The contact is sent with the child collider, but the effects land on the parent: tag
        // PlayerInside, scale 0.6 and layer 10.
        Game.Contact(hole, "OnTriggerEnter", Change(cube));
        Assert.Equal("1/15", Admin.countText.text);
        Assert.Equal("PlayerInside", cube.tag);
        Assert.Equal(new Vector3(0.6f, 0.6f, 0.6f), cube.transform.localScale);
        Assert.Equal(10, cube.layer);
        Game.Contact(hole, "OnTriggerExit", Change(cube));
        Assert.Equal("0/15", Admin.countText.text);
        Assert.Equal(0, cube.layer);
    }

    [Fact]
    public void ReachingTheGoalPassesAndFillingTheHoleFails()
    {
        Load();
        // Reaching the goal of 10 shows the passed and upgrade panels and sets stopGame.
        Admin.CurrentBlocks = 10;
        Assert.True(Admin.levelPassed.activeSelf && Admin.upgrade.activeSelf && Admin.stopGame);
        Load(("max", 15));
        // With maxBlocks lowered to 5, filling to 5 shows the failed panel instead of the passed
        // one. A negative count then leaves the progress bar at 0, not below it.
        Admin.maxBlocks = 5;
        Admin.CurrentBlocks = 5;
        Assert.True(Admin.levelFailed.activeSelf && !Admin.levelPassed.activeSelf && Admin.stopGame);
        Admin.CurrentBlocks = -3;
        Assert.Equal(0f, Admin.progressBar.fillAmount);
    }

    [Fact]
    public void HoleBangThrowsTheHeldBlocksUpAndEmptiesTheHole()
    {
        Load();
        var hole = Game.Find<IdleEnterExit>();
        var cubes = Cubes;
        foreach (var c in cubes) Game.Contact(hole.gameObject, "OnTriggerEnter", Change(c));
        // Velocities are zeroed first, so the y of 30 checked after HoleBang can only come from
        // the bang.
        foreach (var c in cubes) c.GetComponent<Rigidbody>().velocity = Vector3.zero;
        var bomb = new GameObject("Bomb");
        hole.HoleBang(bomb);
        Assert.All(cubes, c => Assert.True(c.tag == "Player" && c.layer == 27 && c.GetComponent<Rigidbody>().velocity.y == 30));
        Assert.Equal("0/15", Admin.countText.text);
        // A new block entering raises the count to 1. Exits from the blocks already thrown out
        // leave it at 1, so released blocks are not subtracted a second time.
        Game.Contact(hole.gameObject, "OnTriggerEnter", Change(Cube()));
        foreach (var c in cubes) Game.Contact(hole.gameObject, "OnTriggerExit", Change(c));
        Assert.Equal("1/15", Admin.countText.text);
        Host.Frame();
        // The bomb passed in is destroyed within a frame; Unity's overloaded == makes a destroyed
        // object equal to null.
        Assert.True(bomb == null);
    }

    [Fact]
    public void UpgradesTakeTheirPriceAndRaiseIt()
    {
        Load();
        // Worked numbers: two hole upgrades take 60 down to 32, raise priceHole to 32 and max from
        // 15 to 29. A time upgrade then costs 10, lowers time from 1.6 to 1.5 and leaves 22. At 22
        // the hole upgrade (32) is unaffordable, while the time upgrade stays enabled.
        Admin.money = 60;
        Admin.UpdatePrice();
        Assert.True(Admin.upgrHole.interactable);
        Admin.UpgradeHole();
        Admin.UpgradeHole();
        Assert.Equal(32, PlayerPrefs.GetInt("priceHole"));
        Assert.Equal(29, PlayerPrefs.GetInt("max"));
        Assert.Equal(32, Admin.money);
        Assert.True(Admin.upgrHole.interactable);
        Admin.UpgradeTime();
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("time"), 4);
        Assert.Equal(22, Admin.money);
        Assert.False(Admin.upgrHole.interactable);
        Assert.True(Admin.upgrTime.interactable);
        // At a time of 1 the upgrade leaves the time at 1 and disables its button.
        PlayerPrefs.SetFloat("time", 1);
        Admin.UpgradeTime();
        Assert.Equal(1, PlayerPrefs.GetFloat("time"));
        Assert.False(Admin.upgrTime.interactable);
    }

    [Fact]
    public void SpawnersDropBlocksAndBombsUntilTheGameStops()
    {
        Load();
        // Three seconds of run time add two blocks to the three loose cubes. The red zone appears
        // after five seconds and a bomb after six.
        Host.Run(3);
        Assert.Equal(3 + 2, Game.Tagged("Player").Length);
        Assert.Empty(Object.FindObjectsOfType<IdelRedZOne>());
        Host.Run(2);
        Assert.Single(Object.FindObjectsOfType<IdelRedZOne>());
        Assert.Empty(Game.Tagged("Bomb"));
        Host.Run(1);
        Assert.Single(Game.Tagged("Bomb"));
        // Once stopGame is set, eight more seconds add no blocks and the red zone is gone.
        Admin.stopGame = true;
        int blocks = Game.Tagged("Player").Length;
        Host.Run(8);
        Assert.Equal(blocks, Game.Tagged("Player").Length);
        Assert.Empty(Object.FindObjectsOfType<IdelRedZOne>());
        int before = Game.Tagged("Bomb").Length;
        // This bomb spawner works while stopGame is set: 3.1 seconds add two falling bombs.
        var bombs = new GameObject("BombSpawner");
        bombs.AddComponent<BoomSSpawner>().bomb = Host.MakeAsset(Scenes.Go("Falling", null, "Bomb"));
        bombs.GetComponent<BoomSSpawner>().bomb.AddComponent<Rigidbody>();
        Host.Run(3.1f);
        Assert.Equal(before + 2, Game.Tagged("Bomb").Length);
    }

    [Fact]
    public void RedZoneGrowsToItsSize()
    {
        Load();
        var zone = new GameObject("Zone").AddComponent<IdelRedZOne>();
        Host.Run(8);
        // After eight seconds the zone's x scale has reached 0.15, checked to three decimals.
        Assert.Equal(0.15f, zone.transform.localScale.x, 3);
    }

    [Fact]
    public void IdleBombReddensAfterAHitAndExplodes()
    {
        Load();
        var go = new GameObject("Bomb");
        var boom = go.AddComponent<IdleBoom>();
        boom.bomb = go.AddComponent<MeshRenderer>();
        boom.bomb.material = new Material(new Shader());
        boom.ps = Host.MakeAsset(new GameObject("Smoke"));
        boom.explosion = Host.MakeAsset(new GameObject("Explosion"));
        // A hit from a cube starts the fuse. At 1.9 s the green channel of _ColorMain is below
        // 0.3; by 2.1 s the bomb is inactive and an Explosion clone exists.
        go.SendMessage("OnCollisionEnter", new Collision(Cubes[0].GetComponent<Collider>()));
        Host.Run(1.9f);
        Assert.True(boom.bomb.material.GetColor("_ColorMain").g < 0.3f);
        Host.Run(0.2f);
        Assert.False(go.activeSelf);
        Assert.NotNull(Game.Named("Explosion(Clone)"));
    }

    [Fact]
    public void EscapingHeldBlocksReturnToTheBottomAndTheHoleFollowsTheDrag()
    {
        Load();
        var exit = new GameObject("Exit").AddComponent<IdleDeathOnExit>();
        exit.bottomPoint = new GameObject("Bottom").transform;
        exit.bottomPoint.position = new Vector3(0, -3, 0);
        var cube = Cubes[0];
        // A block still tagged Player keeps its position. Only a block tagged PlayerInside is
        // moved to the bottom point at y = -3.
        Game.Contact(exit.gameObject, "OnTriggerExit", cube);
        Assert.NotEqual(-3, cube.transform.position.y);
        cube.tag = "PlayerInside";
        Game.Contact(exit.gameObject, "OnTriggerExit", cube);
        Assert.Equal(-3, cube.transform.position.y);

        var hole = new GameObject("IdleHole");
        var control = hole.AddComponent<IdleControl>();
        control.rb = hole.AddComponent<Rigidbody>(); control.rb.isKinematic = true;
        control.invGO = new GameObject("Target").transform;
        // The mouse is pressed at (540, 960) and moved up 20 pixels per frame for 30 frames.
        // Dragging upward moves the hole to z > 1, and the button is released at the end.
        Input.mousePosition = new Vector3(540, 960);
        Input.PressMouse(0);
        for (int i = 0; i < 30; i++) { Input.mousePosition += new Vector3(0, 20); Host.Frame(); }
        Assert.True(hole.transform.position.z > 1);
        Input.ReleaseMouse(0);
    }
}
