using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J6: level mechanics.</summary>
public class MechanicsTests
{
    static LevelBased Level => Game.Find<LevelBased>();

    [Fact]
    public void MagnetRegistersTheBodiesAndPullsBlocksBelowTheHole()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var magnet = Game.Find<Magnite>();
        var block = Game.Blocks[0];
        Assert.True(Magnite.rbDictionary.ContainsKey(block));
        var rb = block.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        Game.Contact(magnet.gameObject, "OnTriggerStay", block);
        Vector3 toPoint = (magnet.transform.position + Vector3.up * -0.5f - block.transform.position).normalized;
        Assert.Equal(70 * Time.fixedDeltaTime, Vector3.Dot(rb.velocity, toPoint), 3);

        var normal = magnet.transform.localScale;
        magnet.RangeActive = true;
        Assert.Equal(new Vector3(1.9f, 0.09f, 1.9f), magnet.transform.localScale);
        Assert.True(magnet.ps.activeSelf);
        rb.velocity = Vector3.zero;
        Game.Contact(magnet.gameObject, "OnTriggerStay", block);
        Assert.Equal(170 * Time.fixedDeltaTime, rb.velocity.magnitude, 3);
        Host.Run(4.3f);
        Assert.False(magnet.RangeActive);
        Assert.Equal(normal, magnet.transform.localScale);
    }

    [Fact]
    public void APowerPickupInTheHoleDetonatesEveryBomb()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        var bomb = Game.InLevel("Bomb");
        var fuse = bomb.transform.GetChild(1).gameObject;
        Assert.NotNull(Game.Find<LevelInfo>().GetComponentsInChildren<Transform>().FirstOrDefault(t => t.tag == "power"));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Power"));
        var blast = bomb.GetComponentInChildren<BB2.BoomBomb>();
        Assert.Equal(2, blast.radius);
        Assert.Null(fuse.transform.parent);
        Assert.True(fuse.GetComponent<Rigidbody>().velocity.magnitude > 10);
        Assert.False(bomb.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Explosion(Clone)");
        Host.Run(1);
        Assert.True(bomb == null);
    }

    [Fact]
    public void PulseAddsItsVisualByMeshName()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        Host.Frames(2);
        var bombVisual = Game.InLevel("Bomb").transform.Cast<Transform>().First(t => t.name == "PulseVisual");
        Assert.StartsWith(Admins.ads.bombTransparent.name, bombVisual.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal("1 Instance", bombVisual.GetComponent<MeshFilter>().sharedMesh.name);
        var powerVisual = Game.InLevel("Power").transform.Cast<Transform>().First(t => t.name == "PulseVisual");
        Assert.StartsWith(Admins.ads.detorMaterial.name, powerVisual.GetComponent<MeshRenderer>().sharedMaterial.name);
    }

    static void DetonatorLevel()
    {
        var level = Host.Prefab(() =>
        {
            var root = Scenes.LevelPrefab("Level1", false);
            var li = root.GetComponent<LevelInfo>();
            li.detonate = Detonator.yes;
            li.rb = Scenes.Add<Rigidbody>("Detonator", root.transform);
            li.rb.useGravity = false;
            li.pointsParent = Scenes.Go("Points", root.transform);
            li.pointsParent.AddComponent<DetonatorControl>();
            Scenes.Go("P1", li.pointsParent.transform).transform.position = new Vector3(5, 0, 0);
            Scenes.Go("P2", li.pointsParent.transform).transform.position = new Vector3(5, 0, 5);
            return root;
        });
        Host.RegisterResource("LevelPrefabs/blocksbuster levels/Level1", level);
    }

    [Fact]
    public void DetonatorDrivesAroundThePointsAndPausesForAPowerPickup()
    {
        Game.Load(1, 12, DetonatorLevel, ("fakeLevel2", 3));
        var detonator = Game.Find<DetonatorControl>();
        Assert.Equal(3, detonator.points.Length);
        Host.Run(1);
        var rb = detonator.rb;
        Assert.True(rb.velocity.x > 0.5f && rb.velocity.magnitude <= 1.0001f);
        rb.transform.position = new Vector3(4.8f, 0, 0);
        Host.Frame();
        Assert.Equal(2, detonator.pointIndex);

        var power = new GameObject("Power") { tag = "power" };
        power.AddComponent<BoxCollider>();
        Game.Contact(Game.Named("HoleInside"), "OnTriggerEnter", power);
        Assert.False(Admins.ads.detonatorRun);
        Assert.Equal(19, power.layer);
        rb.velocity = Vector3.zero;
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, rb.velocity);
        Game.Contact(Game.Named("HoleInside"), "OnTriggerExit", power);
        Assert.True(Admins.ads.detonatorRun);
        Assert.Equal(18, power.layer);
    }

    [Fact]
    public void ObjectsCtrlMovesObjectsBetweenItsLayers()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var inside = Game.Named("HoleInside");
        var block = Game.Blocks[0];
        Game.Contact(inside, "OnTriggerEnter", block.transform.GetChild(0).gameObject);
        Assert.Equal(10, block.layer);
        Game.Contact(inside, "OnTriggerExit", block.transform.GetChild(0).gameObject);
        Assert.Equal(0, block.layer);
        var bomb = Game.InLevel("Bomb");
        Game.Contact(inside, "OnTriggerEnter", bomb);
        Assert.Equal(10, bomb.layer);
        Assert.Null(bomb.transform.parent);
        var coin = Game.InLevel("Coin");
        Game.Contact(inside, "OnTriggerEnter", coin);
        Assert.Equal(10, coin.layer);
    }

    [Fact]
    public void ExplosionBoomGrowsPushesAndEnds()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var boom = new GameObject("Boom").AddComponent<ExplosionBoom>();
        var block = Game.Blocks[0];
        block.GetComponent<Rigidbody>().isKinematic = true;
        Host.Frame();
        Game.Contact(boom.gameObject, "OnTriggerEnter", block);
        Assert.False(block.GetComponent<Rigidbody>().isKinematic);
        Host.Run(0.3f);
        Assert.False(boom.gameObject.activeSelf);
    }

    [Fact]
    public void FanPushesStayingBlocksAndSpins()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var fan = new GameObject("Fan").AddComponent<FanSystem>();
        fan.lopasti = new GameObject("Blades").transform;
        Host.Frames(2);
        var rb = Game.Blocks[0].GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        Game.Contact(fan.gameObject, "OnTriggerStay", Game.Blocks[0]);
        Assert.Equal(-10, rb.velocity.z, 3);
        Assert.NotEqual(0, fan.lopasti.eulerAngles.z);
    }

    [Fact]
    public void RotatorsSpin()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var rotator = new GameObject("Rotator");
        rotator.AddComponent<Rigidbody>().isKinematic = true;
        rotator.AddComponent<Rotator>();
        var holes = new GameObject("Holes").AddComponent<HolesRotator>();
        Host.Run(0.5f);
        Assert.Equal(50, rotator.transform.eulerAngles.y, 0);
        Assert.Equal(3 * 25, holes.transform.eulerAngles.y, 0);
        Admins.ads.win = true;
        Host.Run(0.5f);
        Assert.Equal(50, rotator.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void MoverWaitsForTheGameThenRotatesAndMovesAlongItsPoints()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var go = new GameObject("Mover");
        go.SetActive(false);
        var move = go.AddComponent<ZALRODEX_Move>();
        move.onMove = true;
        move.points = new[] { new GameObject("A").transform, new GameObject("B").transform };
        move.points[1].position = new Vector3(0, 0, 10);
        go.SetActive(true);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, go.transform.position);
        Admins.ads.SetMove();
        Host.Run(1);
        Assert.Equal(4, go.transform.position.z, 0);
        Assert.Equal(10, go.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void ZentetraTransitionRunsTheHoleAndCameraToTheEndAndMovesOn()
    {
        Game.Load(1, 10, ("fakeLevel2", 5));
        var transition = Game.Find<ZentetraTransition>();
        var gate = transition.gates1.localPosition;
        Game.Find<LevelBased>().StartAnim();
        Host.Run(1);
        Assert.Equal(gate.x - 1.1f, transition.gates1.localPosition.x, 3);
        Assert.True(transition.hole.position.z > 1);
        Host.Run(6);
        Assert.Equal(6, PlayerPrefs.GetInt("fakeLevel2"));
    }

    [Fact]
    public void AKeyInTheHoleAddsAChestKey()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        var key = new GameObject("Key") { tag = "key" };
        key.AddComponent<BoxCollider>();
        Game.Contact(Game.Hole, "OnTriggerEnter", key);
        Game.Contact(Game.Hole, "OnTriggerEnter", key);
        Assert.Equal(2, PlayerPrefs.GetInt("keys"));
    }

    [Fact]
    public void ParentNullDetectCollisionAndScaller()
    {
        Game.Load(1, 12, ("fakeLevel2", 3));
        new GameObject("ParentNull").AddComponent<ZALRODEX_ParentNULL>().onParentNULL = false;
        var block = Game.Blocks[1];
        block.GetComponent<ZALRODEX_DetectCollision>().layerID = 5;
        var floor = new GameObject("Floor") { layer = 4 };
        floor.AddComponent<BoxCollider>();
        var piece = new GameObject("Piece");
        var shrink = new GameObject("Shrink");
        shrink.transform.SetParent(piece.transform);
        shrink.AddComponent<Scaller>();
        Host.Frame();
        Assert.False(ObjectsCtrl.objectsCtrl.onEnableBombParentNull);
        block.SendMessage("OnCollisionEnter", new Collision(floor.GetComponent<Collider>()));
        Assert.True(block.activeSelf);
        floor.layer = 5;
        block.SendMessage("OnCollisionStay", new Collision(floor.GetComponent<Collider>()));
        Assert.False(block.activeSelf);
        Host.Run(3.9f);
        Assert.Equal(1, shrink.transform.localScale.y, 3);
        Host.Run(4);
        Assert.True(piece == null);
    }
}
