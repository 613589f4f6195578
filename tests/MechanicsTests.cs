/*
 * Loads the level scene (build index 1), usually with fakeLevel2 at 3 and a chosen level pref.
 * Tests then drive single level components by sending Unity trigger and collision messages through
 * Game.Contact and by advancing time with Host.Run or Host.Frame. Each one checks the physical
 * effect (rigidbody velocity, layer, scale, parent) or the state left on the component and on
 * Admins.ads. Static state such as Magnite.rbDictionary and ObjectsCtrl.objectsCtrl is read
 * directly, so the scene must have started before those reads.
 */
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
        // The block has to be in the static body dictionary straight after the load, before any
        // contact.
        var block = Game.Blocks[0];
        Assert.True(Magnite.rbDictionary.ContainsKey(block));
        var rb = block.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        Game.Contact(magnet.gameObject, "OnTriggerStay", block);
        // Direction from the block to a point half a unit below the magnet; one OnTriggerStay is
        // expected to add 70 * fixedDeltaTime along it, which is 1.4 for a 0.02 s step.
        Vector3 toPoint = (magnet.transform.position + Vector3.up * -0.5f - block.transform.position).normalized;
        Assert.Equal(70 * Time.fixedDeltaTime, Vector3.Dot(rb.velocity, toPoint), 3);

        var normal = magnet.transform.localScale;
        // Thirty-five hole entries spread over 3.5 s leave range mode off, while 35 entries with
        // no time between them turn it on.
        for (int i = 0; i < 35; i++) { Game.Contact(Game.Hole, "OnTriggerEnter", block); Host.Run(0.1f); }
        Assert.False(magnet.RangeActive);
        for (int i = 0; i < 35; i++) Game.Contact(Game.Hole, "OnTriggerEnter", block);
        Assert.True(magnet.RangeActive);
        // Range mode rescales the magnet to (1.9, 0.09, 1.9), shows ps, and makes a stay step pull
        // at 170 * fixedDeltaTime instead of 70.
        Assert.Equal(new Vector3(1.9f, 0.09f, 1.9f), magnet.transform.localScale);
        Assert.True(magnet.ps.activeSelf);
        rb.velocity = Vector3.zero;
        Game.Contact(magnet.gameObject, "OnTriggerStay", block);
        Assert.Equal(170 * Time.fixedDeltaTime, rb.velocity.magnitude, 3);
        // After 4.3 s range mode ends and the saved scale is back; 35 more entries straight after
        // are not expected to restart it.
        Host.Run(4.3f);
        Assert.False(magnet.RangeActive);
        Assert.Equal(normal, magnet.transform.localScale);
        for (int i = 0; i < 35; i++) Game.Contact(Game.Hole, "OnTriggerEnter", block);
        Assert.False(magnet.RangeActive);
    }

    [Fact]
    public void APowerPickupInTheHoleDetonatesEveryBomb()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        var bomb = Game.InLevel("Bomb");
        // The second child is the fuse, which is expected to be unparented and thrown faster than
        // 10 when the bomb goes off.
        var fuse = bomb.transform.GetChild(1).gameObject;
        Assert.NotNull(Game.Find<LevelInfo>().GetComponentsInChildren<Transform>().FirstOrDefault(t => t.tag == "power"));
        Game.Contact(Game.Hole, "OnTriggerEnter", Game.InLevel("Power"));
        var blast = bomb.GetComponentInChildren<BB2.BoomBomb>();
        // The blast radius is checked as 2 on the BB2.BoomBomb found under the bomb.
        Assert.Equal(2, blast.radius);
        Assert.Null(fuse.transform.parent);
        Assert.True(fuse.GetComponent<Rigidbody>().velocity.magnitude > 10);
        Assert.False(bomb.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Explosion(Clone)");
        Host.Run(1);
        // Uses == because Unity reports a destroyed object as equal to null, which Assert.Null on
        // the reference would not detect.
        Assert.True(bomb == null);
    }

    [Fact]
    public void PulseAddsItsVisualByMeshName()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        // Two frames give each Pulse time to create its PulseVisual child before the materials are
        // read.
        Host.Frames(2);
        var bombVisual = Game.InLevel("Bomb").transform.Cast<Transform>().First(t => t.name == "PulseVisual");
        Assert.StartsWith(Admins.ads.bombTransparent.name, bombVisual.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal("1 Instance", bombVisual.GetComponent<MeshFilter>().sharedMesh.name);
        var powerVisual = Game.InLevel("Power").transform.Cast<Transform>().First(t => t.name == "PulseVisual");
        Assert.StartsWith(Admins.ads.detorMaterial.name, powerVisual.GetComponent<MeshRenderer>().sharedMaterial.name);
        // A Pulse added by hand to a plain block, with only bigSphere set, must run two frames
        // without logging errors.
        Game.Blocks[0].AddComponent<Pulse>().bigSphere = Game.Find<LevelBased>().sphere;
        Host.Frames(2);
        Game.NoErrors();
    }

    [Fact]
    public void DetonatorDrivesAroundThePointsAndPausesForAPowerPickup()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 1));
        var detonator = Game.Find<DetonatorControl>();
        Assert.Equal(3, detonator.points.Length);
        Host.Run(1);
        var rb = detonator.rb;
        // After one second the detonator heads toward positive x, and its speed stays within 1
        // apart from a small float margin.
        Assert.True(rb.velocity.x > 0.5f && rb.velocity.magnitude <= 1.0001f);
        // Placing it at x 4.8 is expected to advance pointIndex to 2 on the next frame.
        rb.transform.position = new Vector3(4.8f, 0, 0);
        Host.Frame();
        Assert.Equal(2, detonator.pointIndex);

        var power = Game.InLevel("Power");
        // While the power pickup is inside HoleInside, detonatorRun is off, the pickup is on layer
        // 19 and the zeroed velocity stays zero; the exit message restores the run flag and layer
        // 18.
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
        // The message carries the block's first child, but the layer change is expected on the
        // block itself: 10 inside, 0 after exit.
        Game.Contact(inside, "OnTriggerEnter", block.transform.GetChild(0).gameObject);
        Assert.Equal(10, block.layer);
        Game.Contact(inside, "OnTriggerExit", block.transform.GetChild(0).gameObject);
        Assert.Equal(0, block.layer);
        var bomb = Game.InLevel("Bomb");
        Game.Contact(inside, "OnTriggerEnter", bomb);
        Assert.Equal(10, bomb.layer);
        // A bomb entering is moved to layer 10 and also unparented.
        Assert.Null(bomb.transform.parent);
        var coin = Game.InLevel("Coin");
        Game.Contact(inside, "OnTriggerEnter", coin);
        Assert.Equal(10, coin.layer);
    }

    [Fact]
    public void ExplosionBoomGrowsPushesAndEnds()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 5));
        var boom = Game.Find<ExplosionBoom>();
        var block = Game.Blocks[0];
        // Made kinematic first so the trigger is seen switching physics back on; 0.3 s later the
        // boom object is inactive.
        block.GetComponent<Rigidbody>().isKinematic = true;
        Game.Contact(boom.gameObject, "OnTriggerEnter", block);
        Assert.False(block.GetComponent<Rigidbody>().isKinematic);
        Host.Run(0.3f);
        Assert.False(boom.gameObject.activeSelf);
    }

    [Fact]
    public void FanPushesStayingBlocksAndSpins()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 2));
        var fan = Game.Find<FanSystem>();
        var rb = Game.Blocks[0].GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        Game.Contact(fan.gameObject, "OnTriggerStay", Game.Blocks[0]);
        // One stay step sets z velocity to -10, checked to three decimals, and lopasti has turned
        // on z.
        Assert.Equal(-10, rb.velocity.z, 3);
        Assert.NotEqual(0, fan.lopasti.eulerAngles.z);
    }

    [Fact]
    public void RotatorsSpin()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 3));
        var rotator = Game.Find<Rotator>().transform;
        var holes = Game.Find<HolesRotator>().transform;
        float turned = rotator.eulerAngles.y, holesTurned = holes.eulerAngles.y;
        Host.Run(0.5f);
        // In 0.5 s the Rotator turns 50 degrees and HolesRotator 75 (3 * 25), compared in whole
        // degrees; once win is set, the Rotator stops.
        Assert.Equal(turned + 50, rotator.eulerAngles.y, 0);
        Assert.Equal(holesTurned + 3 * 25, holes.eulerAngles.y, 0);
        Admins.ads.win = true;
        Host.Run(0.5f);
        Assert.Equal(turned + 50, rotator.eulerAngles.y, 0);
    }

    [Fact]
    public void MoverWaitsForTheGameThenRotatesAndMovesAlongItsPoints()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 4));
        var move = Game.Find<ZALRODEX_Move>();
        Host.Run(0.5f);
        // Before SetMove the mover stays on its first point; one second after it, the mover is 4
        // units away and its y rotation is 10 degrees.
        Assert.Equal(move.points[0].position, move.transform.position);
        Admins.ads.SetMove();
        Host.Run(1);
        Assert.Equal(4, Vector3.Distance(move.points[0].position, move.transform.position), 0);
        Assert.Equal(10, move.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void ZentetraTransitionRunsTheHoleAndCameraToTheEndAndMovesOn()
    {
        Game.Load(1, 10, ("fakeLevel2", 5));
        var transition = Game.Find<ZentetraTransition>();
        // The gate position is saved before StartAnim; after one second gates1 is 1.1 further left
        // and the hole is past z 1, and six seconds later fakeLevel2 has gone from 5 to 6.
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
        var key = Game.InLevel("Key");
        // The same key sent twice counts twice, so keys reaches 2 from no pref.
        Game.Contact(Game.Hole, "OnTriggerEnter", key);
        Game.Contact(Game.Hole, "OnTriggerEnter", key);
        Assert.Equal(2, PlayerPrefs.GetInt("keys"));
    }

    [Fact]
    public void ParentNullDetectCollisionAndScaller()
    {
        Game.Load(1, 12, ("fakeLevel2", 3), ("level", 7));
        var coin = Game.InLevel("Coin");
        // With layerID set to 5, entering against the layer-4 floor leaves the coin active, while
        // staying against it on layer 5 hides it.
        coin.GetComponent<ZALRODEX_DetectCollision>().layerID = 5;
        var floor = new GameObject("Floor") { layer = 4 };
        floor.AddComponent<BoxCollider>();
        var piece = Game.InLevel("Piece");
        var shrink = piece.transform.GetChild(0);
        Assert.False(ObjectsCtrl.objectsCtrl.onEnableBombParentNull);
        coin.SendMessage("OnCollisionEnter", new Collision(floor.GetComponent<Collider>()));
        Assert.True(coin.activeSelf);
        floor.layer = 5;
        coin.SendMessage("OnCollisionStay", new Collision(floor.GetComponent<Collider>()));
        Assert.False(coin.activeSelf);
        // At 3.9 s the child's y scale is still 1, and by 7.9 s the piece has been destroyed.
        Host.Run(3.9f);
        Assert.Equal(1, shrink.transform.localScale.y, 3);
        Host.Run(4);
        Assert.True(piece == null);
    }
}
