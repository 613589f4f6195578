/*
 * Builds scene 2 and its levels. RegisterSpheresLevels keeps three level factories in a static
 * field, and Spheres() copies them into the game behaviour's levels, so Register has to run first.
 * SpheresLevel assembles a hole whose ZALRODEX_Control gets its body, gravity point, rings and
 * skins, plus enter, magnet and layer triggers; it then adds spheres and a bomb and puts
 * ZALRODEX_Level on the root last. Spheres() sets up the camera, colours, panels, revive and
 * testing tools, calling Blank.Fill on each one after its fields are set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Null until RegisterSpheresLevels runs.
    /// </summary>
    static ZALRODEX_Level[] spheresLevels;

    /// <summary>The hole-and-spheres levels: a hole with its triggers, spheres and a bomb.</summary>
    static void RegisterSpheresLevels()
    {
        // SpheresLevel0 to SpheresLevel2, with 4 + i spheres, that is 4, 5 and 6.
        spheresLevels = Enumerable.Range(0, 3).Select(i => Host.Prefab(() => SpheresLevel("SpheresLevel" + i, 4 + i))).ToArray();
    }

    public static ZALRODEX_Level SpheresLevel(string name, int spheres)
    {
        var root = Go(name);
        var hole = Go("Hole", root.transform, "Hole");
        var control = hole.AddComponent<ZALRODEX_Control>();
        control.rb = hole.AddComponent<Rigidbody>();
        control.rb.isKinematic = true;
        // HoleTarget is a sibling of the hole under the root, not its child.
        control.invGO = Go("HoleTarget", root.transform).transform;
        control.collider = Go("Bottom", hole.transform).AddComponent<BoxCollider>();
        control.transformObjectGravity = Go("Gravity", hole.transform).transform;
        // The gravity point sits one unit below the hole and also serves as the magnet's point.
        control.transformObjectGravity.localPosition = new Vector3(0, -1, 0);
        control.meshColor = Go("Ring", hole.transform).AddComponent<MeshRenderer>();
        control.meshColor2 = Go("Ring2", hole.transform).AddComponent<MeshRenderer>();
        control.scaleHole = Go("Scale", hole.transform).transform;
        control.bottomHole = Go("BottomHole", hole.transform).transform;
        control.skins = Enumerable.Range(0, 3).Select(i => Go("HoleSkin" + i, hole.transform)).ToList();
        // count is 3, the number of skins made above.
        control.count = 3;
        var enter = Go("EnterTrigger", hole.transform);
        enter.AddComponent<SphereCollider>().isTrigger = true;
        enter.AddComponent<ZALRODEX_TriggerEnterHole>();
        var magnet = Go("Magnet", hole.transform).AddComponent<ZALRODEX_Magnite>();
        magnet.point = control.transformObjectGravity;
        var layers = Go("LayerTrigger", hole.transform).AddComponent<ZALRODEX_TriggerCollision>();
        layers.layerEnter = 22; layers.layerExit = 0;
        for (int i = 0; i < spheres; i++)
        {
            // x = i - 2 starts the row at -2, so four spheres span -2 to 1 and six span -2 to 3,
            // all at z 4.
            var sphere = Body<SphereCollider>("Sphere" + i, root.transform, "Sphere", "Sphere", new Vector3(i - 2, 0.5f, 4));
            sphere.gameObject.AddComponent<ZALRODEX_Sphere>();
        }
        var bomb = Body<SphereCollider>("Bomb", root.transform, "Bomb", "1", new Vector3(3, 0.5f, 6)).gameObject;
        var zbomb = bomb.AddComponent<ZALRODEX_Bomb>();
        bomb.AddComponent<Animation>();
        zbomb.wick = Go("Wick", bomb.transform).transform;
        zbomb.particle = Go("BombParticles", bomb.transform);
        zbomb.particle.SetActive(false);
        return root.AddComponent<ZALRODEX_Level>();
    }

    // ---- 2: hole-and-spheres mode ----
    static void Spheres()
    {
        // The game object is made before the canvas but filled only at the end, after NewCanvas,
        // so its placeholders go under this scene's canvas.
        var game = Add<ZALRODEX_GameBehavior>("GameBehavior");
        NewCanvas();
        var cam = Go("Main Camera");
        var camera = cam.AddComponent<Camera>();
        cam.AddComponent<CameraShaker>();
        var follow = cam.AddComponent<ZALRODEX_Follow>();
        follow.offcet = new Vector3(0, 20, -14);
        // The camera starts at the follow offset (0, 20, -14).
        cam.transform.position = follow.offcet;
        Add<AdsManager>("AdsManager").buttonNoADS = Enumerable.Range(0, 2).Select(i => Go("NoAds" + i, Blank.Canvas)).ToList();

        var colors = Add<ZALRODEX_ManagerColor>("ManagerColor");
        // Three colour sets, each pairing a background material with a hole material.
        colors.colors = Enumerable.Range(0, 3).Select(i => new ZALRODEX_ManagerColor.Colors { colorBackground = Mat("background" + i), colorHole = Mat("hole" + i) }).ToList();
        colors.meshBackground = Enumerable.Range(0, 2).Select(i => Go("Background" + i).AddComponent<MeshRenderer>()).ToList();
        colors.meshBackground[0].transform.position = new Vector3(0, -5, 30);
        colors.meshBackground[0].gameObject.AddComponent<ZALRODEX_FixXX>();
        Blank.Fill(colors);

        var rewive = Add<ZALRODEX_Rewive>("Rewive", Blank.Canvas);
        rewive.gameObject.AddComponent<Animation>();

        // Throws if RegisterSpheresLevels has not run, since spheresLevels is then null.
        game.levels = spheresLevels.ToList();
        game.managerColor = colors;
        game.ZALRODEX_Rewive = rewive;
        game.panels = Enumerable.Range(0, 3).Select(i => Go("Panel" + i, Blank.Canvas)).ToList();
        game.additionalPanels = new[] { "PassedPanel", "LosePanel" }.Select(n => Go(n, Blank.Canvas)).ToList();
        // Of the panels only Panel0 stays active, and both extra panels are hidden. The revive's
        // LoseScene is LosePanel, set before Fill so it is kept.
        game.panels[1].SetActive(false); game.panels[2].SetActive(false);
        foreach (var p in game.additionalPanels) p.SetActive(false);
        rewive.LoseScene = game.additionalPanels[1];
        Blank.Fill(rewive);
        game.materialDestroy = Mat("destroy");
        game.materialDestroy.SetColor("_ColorMain", Color.red);
        game.gameState = GameState.Menu;
        Blank.Fill(game);

        var canvas = Blank.Canvas.gameObject.AddComponent<ZALRODEX_Canvas>();
        Blank.Fill(canvas);
        Blank.Fill(Blank.Canvas.gameObject.AddComponent<ZALRODEX_ONOFF>());
        Add<ZALRODEX_LevelsNEW>("LevelsNEW");

        var testing = Add<ZALRODEX_TESTING>("Testing", Blank.Canvas);
        testing.mainCamera = camera; testing.cameraTransform = cam.transform; testing.cameraFollow = follow;
        testing.ZALRODEX_GameBehavior = game;
        testing.colorPicker = Add<ColorPicker>("ColorPicker", Blank.Canvas);
        // A second ZALRODEX_ONOFF on its own child, separate from the one on the canvas.
        testing.h8_ONOFF = Add<ZALRODEX_ONOFF>("ColorPages", testing.transform);
        Blank.Fill(testing.h8_ONOFF);
        testing.slidersCamera = Enumerable.Range(0, 7).Select(i => Add<Slider>("CameraSlider" + i, testing.transform)).ToList();
        testing.slidersPLAYER = Enumerable.Range(0, 2).Select(i => Add<Slider>("PlayerSlider" + i, testing.transform)).ToList();
        // All nine sliders (seven camera, two player) get a minimum of -1.
        foreach (var s in testing.slidersCamera.Concat(testing.slidersPLAYER)) s.minValue = -1;
        Blank.Fill(testing);
    }
}
