/*
 * Builds every scene and level prefab in code and hands them to Host by build index or Resources
 * path. Each scene builder follows one order: NewCanvas first, because Blank.Make parents
 * placeholders under Blank.Canvas; then the objects and the fields the scripts read; then
 * Blank.Fill, which gives placeholders only to engine-typed public fields that are still null,
 * destroyed or empty, so anything set earlier is kept. Scenes 1 and 3 share MainObjects, which
 * also hands back the ShopSystem and AdsManager. Each level prefab comes from LevelPrefab, and
 * Mechanics then adds pieces chosen by the root's name.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the engine would load them from its scene files: 0 launcher,
/// 1 level, 2 hole-and-spheres mode, 3 "Maps". Each builder creates the objects with the project's own
/// scripts and sets what those scripts read; the rest gets blank placeholders.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The two learn-level names. Register makes each of them in every folder, and Level() hands
    /// this one array to every learn-level field of AsyncArrays.
    /// </summary>
    public static readonly string[] Learn = { "Learn1", "Learn2" };
    /// <summary>
    /// Range(1, 9) yields 1 to 9, giving "Level1" through "Level9".
    /// </summary>
    public static readonly string[] Levels = Enumerable.Range(1, 9).Select(i => "Level" + i).ToArray();
    /// <summary>The Resources folders LevelBased loads each version's levels from.</summary>
    public static readonly string[] LevelFolders = { "LevelPrefabs/android/", "LevelPrefabs/LevelsLabirinth/", "LevelPrefabs/LevelsBB2/learnLevel/",
        "LevelPrefabs/LevelsBB2/", "LevelPrefabs/blocksbuster levels/", "LevelPrefabs/blocksbuster levelsOld/" };

    public static void Register()
    {
        Host.RegisterScene(0, "Launcher", Launcher);
        Host.RegisterScene(1, "Level", Level);
        Host.RegisterScene(2, "Spheres", Spheres);
        Host.RegisterScene(3, "Maps", Maps);
        // Every folder gets all eleven names, so 6 × 11 = 66 paths such as
        // "LevelPrefabs/android/Learn1". Each factory builds the level and then runs Mechanics on
        // it, and only the prefab named "Level2" gets the power pickup.
        foreach (var folder in LevelFolders)
            foreach (var name in Learn.Concat(Levels))
                Host.RegisterResource(folder + name, Host.Prefab(() => Mechanics(LevelPrefab(name, name == "Level2"))));
        // Fills the static spheresLevels that Spheres() reads, so Register has to run before scene
        // 2 is loaded.
        RegisterSpheresLevels();
    }

    /// <summary>
    /// With worldPositionStays false, the new object keeps its identity local pose under the
    /// parent, so callers set localPosition afterwards to place it. Without a parent it stays at
    /// the scene root.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    public static T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component => Go(name, parent, tag).AddComponent<T>();
    /// <summary>
    /// The material is made on an empty Shader, so only its name tells it apart.
    /// </summary>
    static Material Mat(string name) => new Material(new Shader()) { name = name };

    /// <summary>
    /// Builds a physical piece: a renderer with a material named after the object, a mesh named for
    /// its shape, a Rigidbody and a collider of type T. The collider is what is returned, so
    /// callers reach the object through gameObject.
    /// </summary>
    static T Body<T>(string name, Transform parent, string tag, string mesh, Vector3 position) where T : Collider
    {
        var go = Go(name, parent, tag);
        go.transform.localPosition = position;
        go.AddComponent<MeshRenderer>().material = Mat(name);
        go.AddComponent<MeshFilter>().mesh = new Mesh { name = mesh };
        go.AddComponent<Rigidbody>();
        return go.AddComponent<T>();
    }

    /// <summary>A level: three blocks (each with a "change" child), a coin, a bomb with its blast child, and optionally a power pickup.</summary>
    public static GameObject LevelPrefab(string name, bool power)
    {
        var root = Go(name);
        var li = root.AddComponent<LevelInfo>();
        li.radiusOfBoom = 2;
        li.cubesColor = Mat("cubes"); li.ringColor = Mat("ring"); li.planeColor = Mat("plane"); li.holeColor = Mat("hole");
        for (int i = 0; i < 3; i++)
        {
            // i - 1 puts the three blocks at x = -1, 0 and 1. Each is tagged "Player" and carries
            // a child tagged "change" with its own BoxCollider.
            var block = Body<BoxCollider>("Block" + i, root.transform, "Player", "Cube", new Vector3(i - 1, 0.5f, 2));
            Go("change", block.transform, "change").AddComponent<BoxCollider>();
        }
        Body<BoxCollider>("Coin", root.transform, "coin", "Coin", new Vector3(0, 0.5f, 4)).gameObject.AddComponent<ZALRODEX_DetectCollision>();
        var bomb = Body<SphereCollider>("Bomb", root.transform, "Bomb", "1", new Vector3(2, 0.5f, 3)).gameObject;
        // The blast sits on a child of the bomb with a trigger sphere. Its ps is a separate root
        // object with a non-looping particle system, passed to Host.MakeAsset.
        var blast = Add<BB2.BoomBomb>("BoomBomb", bomb.transform);
        blast.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        blast.ps = Go("Explosion");
        blast.ps.AddComponent<ParticleSystem>().loop = false;
        Host.MakeAsset(blast.ps);
        Go("Fuse", bomb.transform).transform.localPosition = new Vector3(0, 0.5f, 0);
        // Register passes true only for Level2. The pickup's Rigidbody and collider sit on the
        // tagged object, and its visible part on the Lightning child.
        if (power)
        {
            var p = Go("Power", root.transform, "power");
            p.transform.localPosition = new Vector3(-2, 0.5f, 3);
            p.AddComponent<Rigidbody>(); p.AddComponent<BoxCollider>();
            var look = Go("Lightning", p.transform);
            look.AddComponent<MeshRenderer>().material = Mat("power");
            look.AddComponent<MeshFilter>().mesh = new Mesh { name = "Lightning" };
        }
        return root;
    }

    /// <summary>
    /// The level mechanics, each on one of the nine levels: a key (Level1); a detonator and a Based
    /// group that the power pickup sets off (Level2); a fan (Level3); rotators (Level4); the wheel of
    /// fortune and a mover (Level5); a bonus level with an explosion (Level6); ParentNULL and a
    /// Scaller piece (Level8).
    /// </summary>
    static GameObject Mechanics(GameObject root)
    {
        var li = root.GetComponent<LevelInfo>();
        // Switches on the name LevelPrefab gave the root, so each folder's copy of a level gets
        // the same pieces. Learn1, Learn2, Level7 and Level9 match no case and get none.
        switch (root.name)
        {
            case "Level1":
                Go("Key", root.transform, "key").AddComponent<BoxCollider>();
                break;
            case "Level2":
                li.detonate = Detonator.yes;
                // The detonator body has gravity off. The points P1 (5, 0, 0) and P2 (5, 0, 5)
                // hang under pointsParent, which the main DetonatorControl passes, together with
                // li.rb, to the BB2 waypoint driver.
                li.rb = Add<Rigidbody>("Detonator", root.transform);
                li.rb.useGravity = false;
                li.pointsParent = Go("Points", root.transform);
                li.pointsParent.AddComponent<DetonatorControl>();
                Go("P1", li.pointsParent.transform).transform.position = new Vector3(5, 0, 0);
                Go("P2", li.pointsParent.transform).transform.position = new Vector3(5, 0, 5);
                var based = Add<Based>("Based", root.transform);
                based.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                // GetComponentInChildren finds the BoomBomb that LevelPrefab put under the bomb,
                // so this depends on Mechanics running on a finished prefab.
                based.bombs.Add(root.GetComponentInChildren<BB2.BoomBomb>());
                based.ps = Host.MakeAsset(Go("BasedParticles")).AddComponent<ParticleSystem>();
                based.ps.gameObject.AddComponent<ParticleSystemRenderer>();
                break;
            case "Level3":
                var fan = Add<FanSystem>("Fan", root.transform);
                fan.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                fan.lopasti = Go("Blades", fan.transform).transform;
                break;
            case "Level4":
                var rotator = Go("Rotator", root.transform);
                // Kinematic, so physics forces do not move the rotator.
                rotator.AddComponent<Rigidbody>().isKinematic = true;
                rotator.AddComponent<Rotator>();
                Add<HolesRotator>("HolesRotator", root.transform);
                break;
            case "Level5":
                li.wheelOfFortune = true;
                var mover = Add<ZALRODEX_Move>("Mover", root.transform);
                // The mover starts with onMove set and has two waypoints: MoverStart at the root's
                // origin and MoverEnd 10 units along local z.
                mover.onMove = true;
                mover.points = new[] { Go("MoverStart", root.transform).transform, Go("MoverEnd", root.transform).transform };
                mover.points[1].localPosition = new Vector3(0, 0, 10);
                break;
            case "Level6":
                li.bonus = true;
                Add<ExplosionBoom>("Boom", root.transform).gameObject.AddComponent<SphereCollider>().isTrigger = true;
                break;
            case "Level8":
                Add<ZALRODEX_ParentNULL>("ParentNULL", root.transform);
                Add<Scaller>("Shrink", Go("Piece", root.transform).transform);
                break;
        }
        return root;
    }

    /// <summary>
    /// Must run before any Blank.Fill or Blank.Make in a scene, since placeholders are parented
    /// under Blank.Canvas. Scenes.Screen finds this object by the name "Canvas".
    /// </summary>
    static void NewCanvas() => Blank.Canvas = Go("Canvas").transform;

    // ---- 0: launcher ----
    static void Launcher()
    {
        NewCanvas();
        var ab = Add<ABTestManager>("ABTestManager");
        ab.beta = false;
    }

    // ---- the objects scenes 1 and 3 share ----
    static Admins MainObjects(out ShopSystem shop, out AdsManager ads)
    {
        NewCanvas();
        var gc = Add<GameController>("GameController");
        var cam = Go("Main Camera");
        cam.transform.position = new Vector3(0, 15, -12);
        cam.AddComponent<Camera>(); cam.AddComponent<CameraShaker>(); cam.AddComponent<SubAdmins>();
        // The camera's Animator gets a "play" clip entry naming SubAdmins.Reload, a method of the
        // SubAdmins just added to the same object. Level() later gives this Animator to the hole
        // as camAnimator.
        cam.AddComponent<Animator>().Clips["play"] = (1, nameof(SubAdmins.Reload));
        gc.camera = cam;
        gc.bb1 = Go("bb1"); gc.bb2 = Go("bb2");
        // Fill runs after camera, bb1 and bb2 are set, so it keeps them and adds placeholders only
        // for the controller's other engine fields.
        Blank.Fill(gc);

        var admins = Add<Admins>("Admins");
        // One Text serves as crystalsTxt, crystalsText and crystalsTextMaps here, and later as the
        // shop's and the hole's crystalsTxt, so every crystal count lands on the same label.
        admins.crystalsTxt = admins.crystalsText = Add<Text>("Crystals", Blank.Canvas);
        admins.crystalsTextMaps = admins.crystalsText;
        var pages = Go("Pages", Blank.Canvas);
        admins.firstPage = Go("Page1", pages.transform).transform;
        admins.secondPage = Go("Page2", pages.transform).transform;
        admins.thirdPage = Go("Page3", pages.transform).transform;
        admins.blocksMaterial = new[] { Mat("block0"), Mat("block1"), Mat("block2") };
        admins.asource = admins.gameObject.AddComponent<AudioSource>();
        admins.canvas = Blank.Canvas.gameObject;
        admins.plusScore = Host.MakeAsset(Go("PlusScore"));

        ads = Add<AdsManager>("AdsManager");
        Go("BUYNOADS", Blank.Canvas);
        shop = Add<ShopSystem>("ShopSystem");
        admins.ss = shop;
        var skinsPage = Go("Skins", Blank.Canvas).transform;
        // Five skin slots, each with Buy, Select, a hidden Selected and a Preview. The skin models
        // are root objects passed to Host.MakeAsset. The arrays are not empty, so Fill leaves them
        // alone.
        int skins = 5;
        shop.buy = new GameObject[skins]; shop.select = new GameObject[skins]; shop.selected = new GameObject[skins]; shop.skins = new GameObject[skins];
        for (int i = 0; i < skins; i++)
        {
            var slot = Go("Skin" + i, skinsPage).transform;
            shop.buy[i] = Go("Buy", slot); shop.select[i] = Go("Select", slot); shop.selected[i] = Go("Selected", slot);
            shop.selected[i].SetActive(false);
            Go("Preview", slot);
            shop.skins[i] = Host.MakeAsset(Go("SkinModel" + i));
        }
        var holesPage = Go("Holes", Blank.Canvas).transform;
        // Eight hole slots built the same way, except that Selected stays active and there are no
        // models.
        shop.buy2 = new GameObject[8]; shop.select2 = new GameObject[8]; shop.selected2 = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            var slot = Go("Hole" + i, holesPage).transform;
            shop.buy2[i] = Go("Buy", slot); shop.select2[i] = Go("Select", slot); shop.selected2[i] = Go("Selected", slot);
        }
        shop.crystalsTxt = admins.crystalsText;
        shop.ochoBlock = Go("OchoBlock", skinsPage);
        // Filled only after every field above is set. Shop and ads also reach the caller through
        // the out parameters, which Maps discards.
        Blank.Fill(shop, ads);

        var parameters = Add<Parameters>("Parameters", Blank.Canvas);
        Blank.Fill(parameters);
        return admins;
    }

    // ---- 3: map ----
    static void Maps()
    {
        var admins = MainObjects(out _, out _);
        admins.loadImg = Add<Image>("LoadBar", Blank.Canvas);
        // The load bar starts at fillAmount 0. Because loadImg is set before Fill(admins), it is
        // kept.
        admins.loadImg.fillAmount = 0;
        Blank.Fill(admins);
        var roomMain = Add<RoomSMain>("RoomSMain");
        Blank.Fill(roomMain);
        var levelsText = Add<LevelsText>("LevelsText");
        var map = Add<RoomInfo>("RoomInfo");
        levelsText.tm = new TextMeshPro[9];
        map.mrCollider = new MeshRenderer[9];
        // Each of the nine markers gets a MeshRenderer and a TextMeshPro child, so mrCollider[i]
        // and tm[i] belong to the same marker.
        for (int i = 0; i < 9; i++)
        {
            var marker = Go("Marker" + i, map.transform);
            map.mrCollider[i] = marker.AddComponent<MeshRenderer>();
            levelsText.tm[i] = Add<TextMeshPro>("Number", marker.transform);
        }
        map.animation = Go("CurrentMark");
        Blank.Fill(map);
        var unlocked = Add<UnlockedSystem>("UnlockedSystem");
        // CountDownSystem shares the object, and its Awake reads "stupen" from PlayerPrefs,
        // defaulting to 1.
        unlocked.gameObject.AddComponent<CountDownSystem>();
        unlocked.level = new[] { 1, 3, 5 }; unlocked.level2 = new[] { 2, 4, 6 };
        // unlcokName2 is the same array instance as unlcokName, so a write through either shows in
        // both.
        unlocked.unlcokName = new[] { "Skins", "Holes", "Rooms" }; unlocked.unlcokName2 = unlocked.unlcokName;
        Blank.Fill(unlocked);
        Add<Offer>("Offer", Blank.Canvas).version = Vers.bb2;
        Add<NoadOffer>("NoadOffer", Blank.Canvas);
        Add<SkinsOffer>("SkinsOffer", Blank.Canvas);
    }

    // ---- 1: level ----
    static void Level()
    {
        var admins = MainObjects(out var shop, out var ads);
        var arrays = Add<AsyncArrays>("AsyncArrays");
        // Every learn-level field shares the one Learn array and every level field the one Levels
        // array. Whichever version's field a script reads, it gets the names Register put under
        // each folder.
        arrays.learnLevelsBB1 = arrays.learnLevelsBB2 = arrays.learnLevelsBB3 = arrays.bigLearnLevelsBB1 = arrays.learnLevelsBB1Big = arrays.bigLearnBase = arrays.revolutionLearn = arrays.oldLearn = Learn;
        arrays.levelsBB1 = arrays.levelsBB2 = arrays.levelsBB3 = arrays.bigLevelsBB1 = arrays.levelsBB1Big = arrays.BigLevels = arrays.bigLevelsBase = arrays.revolution = arrays.oldBase = Levels;

        var rooms = Add<RoomS>("Rooms");
        rooms.enabled = false;
        rooms.rooms = new RoomInfo[3];
        for (int i = 0; i < 3; i++)
        {
            // Three inactive rooms whose colours differ by index: room i has fog (0.1i, 0.2, 0.3),
            // so room 2 has fog (0.2, 0.2, 0.3).
            rooms.rooms[i] = Add<RoomInfo>("Room" + i, rooms.transform);
            rooms.rooms[i].gameObject.SetActive(false);
            rooms.rooms[i].fogColor = new Color(0.1f * i, 0.2f, 0.3f);
            rooms.rooms[i].finPart = new Color(0.2f, 0.1f * i, 0.3f);
            rooms.rooms[i].diffuseMaterialColor = new Color(0.3f, 0.3f, 0.1f * i);
            Blank.Fill(rooms.rooms[i]);
        }
        // Thirteen room ids cycling 0, 1, 2 by i % 3 (index 12 gives 0), so each is a valid index
        // into the three rooms.
        rooms.roomsIDs = Enumerable.Range(0, 13).Select(i => i % 3).ToArray();
        rooms.blocksMaterial = admins.blocksMaterial;
        // admins.room and admins.roomTrans both point at this RoomS.
        admins.room = admins.roomTrans = rooms;
        // The pipes are root objects with only a tag and a MeshRenderer; no field here refers to
        // them.
        Go("Pipe", null, "pipeMR").AddComponent<MeshRenderer>();
        Go("Pipe2", null, "pipeMR2").AddComponent<MeshRenderer>();
        Blank.Fill(rooms);

        // Finds the camera MainObjects made, the only CameraShaker this builder creates, so
        // MainObjects must run first.
        var cam = Object.FindObjectOfType<CameraShaker>().transform;
        var world = Go("World");
        var hole = Add<LevelBased>("Hole", world.transform);
        hole.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        hole.gameObject.AddComponent<ChestSystem>();
        // Plane2 sits 40 units along z. The Floor object serves both as invRot and, through its
        // kinematic Rigidbody, as planeFloor.
        hole.plane1 = Go("Plane1", world.transform).transform;
        var plane2 = Go("Plane2", world.transform);
        plane2.transform.position = new Vector3(0, 0, 40);
        hole.plane2 = plane2.transform;
        hole.invRot = Go("Floor", world.transform).transform;
        hole.planeFloor = hole.invRot.gameObject.AddComponent<Rigidbody>();
        hole.planeFloor.isKinematic = true;
        hole.crystalsTxt = admins.crystalsText;
        hole.crystalsTxt.gameObject.AddComponent<Animator>();
        // A single particle-system placeholder, under the canvas and with a renderer added by
        // Blank.Make, serves as both ps and pslittle.
        hole.ps = (ParticleSystem)Blank.Make(typeof(ParticleSystem), "BlockParticles");
        hole.pslittle = hole.ps;
        Go("BonusLevel", Blank.Canvas, "bonusLevel").AddComponent<Animation>();
        Go("SkinParent", world.transform, "SkinParent");
        Go("SkinParent2", world.transform, "SkinParent2");
        hole.camAnimator = cam.GetComponent<Animator>();
        Blank.Fill(hole);

        var magnet = Add<Magnite>("Magnet", hole.transform);
        magnet.transform.localPosition = new Vector3(0, -0.5f, 0);
        magnet.ps = Go("PowerParticles", magnet.transform);
        magnet.ps.AddComponent<ParticleSystem>();
        Go("Glow", magnet.ps.transform).AddComponent<ParticleSystem>();
        Blank.Fill(magnet);
        var inside = Add<ObjectsCtrl>("HoleInside", world.transform);
        inside.LayerOnEnter = 10; inside.LayerOnExit = 0;
        inside.gameObject.AddComponent<CollForBomb>();
        Blank.Fill(inside);

        var perfect = Add<PerfectManager>("PerfectManager", Blank.Canvas);
        perfect.animation = perfect.gameObject.AddComponent<Animation>();
        perfect.texts = Enumerable.Range(0, 3).Select(i => Go("Perfect" + i, perfect.transform)).ToList();
        var panel = Add<PanelUI>("PanelUI", Blank.Canvas);
        for (int i = 0; i < 3; i++) Add<Text>("PanelText" + i, panel.transform);
        Blank.Fill(panel);
        var rewive = Add<Rewive>("Rewive", Blank.Canvas);
        rewive.gameObject.AddComponent<Animation>();
        Blank.Fill(rewive);
        var control = Add<Control>("HoleShape", hole.transform);
        // One shape per HoleType name, in Enum.GetNames order, which sorts by value.
        // Control.ChangeHole indexes shapes by (int)holeType, so the two match only while the
        // values run 0, 1, 2 and so on.
        control.shapes = System.Enum.GetNames(typeof(HoleType)).Select(n => Go(n, control.transform)).ToArray();
        var fortune = Add<Fortune>("Fortune", Blank.Canvas);
        fortune.spinBBtn = Go("Spin", fortune.transform);
        Blank.Fill(fortune);
        admins.fortune = fortune.gameObject;
        // Hidden after Fill, so admins.fortune points at an inactive panel and Screen leaves it
        // out.
        fortune.gameObject.SetActive(false);
        var upgrade = Add<UpgradeHole>("UpgradeHole", Blank.Canvas);
        // UpgradeHole and UpgradeMain share one pair: the main hole and a separate Hole2 under
        // World.
        upgrade.hole = hole.transform; upgrade.hole2 = Go("Hole2", world.transform).transform;
        Blank.Fill(upgrade);
        var upgradeMain = Add<UpgradeMain>("UpgradeMain");
        upgradeMain.hole = upgrade.hole; upgradeMain.hole2 = upgrade.hole2;
        var transition = Add<ZentetraTransition>("ZentetraTransition", world.transform);
        transition.hole = hole.transform; transition.cam = cam;
        Blank.Fill(transition);
        var percent = Add<ZALRODEX_ManagerNEW>("ManagerNEW", Blank.Canvas);
        percent.levelBased = hole;
        Blank.Fill(percent);
        // Runs last, so the fields set on admins above (room, roomTrans, fortune) are already in
        // place and Fill only completes the rest.
        Blank.Fill(admins);
    }
}
