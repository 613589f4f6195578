/*
 * Covers the in-game tuning panels. ZALRODEX_TESTING is used in the spheres scene and steps
 * levels, schemes and skins, picks colours, and moves the camera and hole with sliders.
 * EditorForMarketing is built by hand on the play scene. A few smaller helpers follow: a colour
 * tester, a material copier, child spawning and level generation. The picker tests check through
 * reflection that each opened picker holds one listener, so an old target is not repainted. Panel
 * tests clear the game static before loading, so the panel acts on the fresh instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J16: the tuning panels.</summary>
public class TuningTests
{
    /// <summary>
    /// This looks the panel up on each access, so it follows the most recent load.
    /// </summary>
    static ZALRODEX_TESTING Testing => Game.Find<ZALRODEX_TESTING>();
    /// <summary>How many listeners the picker's event holds.</summary>
    static int Listeners(ColorPicker picker) => ((System.Collections.ICollection)typeof(UnityEngine.Events.UnityEvent<Color>)
        .GetField("listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(picker.onValueChanged)).Count;

    [Fact]
    public void TestingPanelStepsLevelsAndColourSchemesThroughTheGame()
    {
        ZALRODEX_GameBehavior.instance = null;
        Game.Load(2, 3, ("level_id", 2));
        var t = Testing;
        Assert.True(t.h8_ONOFF.panels[1].activeSelf);
        Assert.Equal("2", t.textLevelID.text);
        Assert.Equal(ZALRODEX_GameBehavior.instance.idColorScheme.ToString(), t.textColorSchemeID.text);
        // From level 2, next wraps to "0" and back returns to "2". After a reset, back wraps to 2
        // in PlayerPrefs, and a second reset shows "0".
        t.NextLevel();
        Assert.Equal("0", t.textLevelID.text);
        t.BackLevel();
        Assert.Equal("2", t.textLevelID.text);
        t.ResetLevel();
        t.BackLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("level_id"));
        t.ResetLevel();
        Assert.Equal("0", t.textLevelID.text);
        t.NextColorScheme();
        Assert.Equal(ZALRODEX_GameBehavior.instance.idColorScheme.ToString(), t.textColorSchemeID.text);
        t.BackColorScheme();
        Assert.Equal(ZALRODEX_GameBehavior.instance.idColorScheme.ToString(), t.textColorSchemeID.text);
    }

    [Fact]
    public void PickedColoursGoToTheButtonAndItsMaterials()
    {
        ZALRODEX_GameBehavior.instance = null;
        Game.Load(2, 3);
        var t = Testing;
        // The picker opens on white. The black it is then set to must reach swatch 0 and the third
        // background's _SpecColor after a frame.
        t.OpenPicker(0);
        Assert.True(t.h8_ONOFF.panels[0].activeSelf);
        Assert.Equal(Color.white, t.colorPicker.CurrentColor);
        t.colorPicker.CurrentColor = Color.black;
        Host.Frame();
        Assert.Equal(Color.black, t.imageButtons[0].color);
        Assert.Equal(Color.black, t.backgroundColor[2].material.GetColor("_SpecColor"));
        // One listener means opening the picker replaced any earlier target instead of adding to
        // it.
        Assert.Equal(1, Listeners(t.colorPicker));
        t.NextLevel();
        t.OpenPicker(2);
        t.colorPicker.CurrentColor = Color.blue;
        Host.Frame();
        Assert.Equal(Color.blue, ZALRODEX_GameBehavior.instance.currentLevel.controllerMeshColor2.material.GetColor("_MidColor"));
        // Picker 2 must paint the new current level's _MidColor while leaving the last platform on
        // white.
        Assert.Equal(Color.white, t.platformColor.Last().material.GetColor("_ColorMain"));
        t.OpenPicker(0);
        t.ResetColor();
        Assert.Equal(Color.white, t.backgroundColor[0].material.GetColor("_ColorMain"));
        t.ClosePicker();
        Assert.True(t.h8_ONOFF.panels[1].activeSelf);
    }

    [Fact]
    public void SkinsCycleWithANoneSlotAndSlidersMoveCameraAndHole()
    {
        ZALRODEX_GameBehavior.instance = null;
        Game.Load(2, 3);
        var t = Testing;
        var skins = ZALRODEX_Control.controll.skins;
        // There are three skins and a "none" slot: next goes 0 → 1 → 2 → none, and back from none
        // goes 2 → 1 → 0 → none.
        t.NextSkin();
        Assert.True(skins[1].activeSelf && !skins[0].activeSelf);
        t.NextSkin(); t.NextSkin();
        Assert.DoesNotContain(skins, s => s.activeSelf);
        t.BackSkin();
        Assert.True(skins[2].activeSelf);
        t.BackSkin(); t.BackSkin(); t.BackSkin();
        Assert.DoesNotContain(skins, s => s.activeSelf);

        t.OpenSettings();
        Host.Frame();
        Assert.Equal(Vector3.zero, t.cameraFollow.center);
        // Each slider adds a scaled offset: camera 0 at 0.4 moves center x by 1, camera 3 at 0.4
        // tilts x by 1°, and camera 6 at 1 widens the field of view by 2.5. Player 0 at 0.5 scales
        // the hole to 1.5, and player 1 at −1 lowers its bottom by 1.
        t.slidersCamera[0].value = 0.4f;
        t.slidersCamera[3].value = 0.4f;
        t.slidersCamera[6].value = 1;
        t.slidersPLAYER[0].value = 0.5f;
        t.slidersPLAYER[1].value = -1;
        Host.Frame();
        Assert.Equal(t.startPosition.x + 1, t.cameraFollow.center.x, 3);
        Assert.Equal(t.startRotation.x + 1, t.cameraTransform.eulerAngles.x, 2);
        Assert.Equal(t.startFov + 2.5f, t.mainCamera.fieldOfView, 3);
        Assert.Equal(1.5f, ZALRODEX_Control.controll.scaleHole.localScale.x, 3);
        Assert.Equal(t.startPositionHole.y - 1, ZALRODEX_Control.controll.bottomHole.position.y, 3);
        // Both resets must return every camera and player slider to 0.
        t.CameraReset(); t.ResetHole();
        Assert.All(t.slidersCamera.Concat(t.slidersPLAYER), s => Assert.Equal(0, s.value));
        t.ExitSettings();
        Assert.False(t.panelSettings.activeSelf);
    }

    [Fact]
    public void UiToggles()
    {
        ZALRODEX_GameBehavior.instance = null;
        Game.Load(2, 3);
        var t = Testing;
        // OnEnableUI with 0 and with 3 must hide the shadow and particles and leave the menu and
        // game UI on. ResetUI must restore them and switch toggle 0 back on.
        t.ResetUI();
        t.OnEnableUI(0); t.OnEnableUI(3);
        Assert.False(t.shadowUI.activeSelf || t.particle.activeSelf);
        Assert.True(t.menuUI.activeSelf && t.gameUI.activeSelf);
        t.toggles[0].isOn = false;
        t.ResetUI();
        Assert.True(t.shadowUI.activeSelf && t.particle.activeSelf && t.toggles[0].isOn);
    }

    /// <summary>
    /// Builds an EditorForMarketing with 7 camera sliders from −5 to 5, 13 colour swatches and its
    /// own picker.
    /// </summary>
    static EditorForMarketing Editor()
    {
        var e = new GameObject("Editor");
        // The object is kept inactive while fields are assigned, because Unity defers Awake and
        // OnEnable of a component added to an inactive object until it is activated.
        e.SetActive(false);
        var ed = e.AddComponent<EditorForMarketing>();
        ed.camera = Object.FindObjectOfType<Camera>();
        ed.cam = ed.camera.transform;
        ed.sliderCam = Enumerable.Range(0, 7).Select(i => Scenes.Add<Slider>("S" + i)).ToArray();
        foreach (var s in ed.sliderCam) { s.minValue = -5; s.maxValue = 5; }
        ed.blocks = Enumerable.Range(0, 13).Select(i => Scenes.Add<Image>("Swatch" + i)).ToArray();
        ed.hole = Game.Hole;
        ed.blocksMaterial = RoomS.inst.blocksMaterial;
        ed.colorPicker = Scenes.Add<ColorPicker>("Picker");
        ed.picker = ed.colorPicker.gameObject;
        Blank.Fill(ed);
        e.SetActive(true);
        return ed;
    }

    [Fact]
    public void EditorForMarketingPaintsTheLevelFromItsSwatches()
    {
        Game.Load(1, 12);
        var ed = Editor();
        Host.Frame();
        // After a frame the editor must have set crystals to 500.
        Assert.Equal(500, PlayerPrefs.GetInt("crystals"));
        RenderSettings.fogColor = Color.yellow;
        // Bar(3) must open menu 3, set the lose flag and copy the fog colour into swatch 12. The
        // picker starts on swatch 3's colour.
        ed.Bar(3);
        Assert.True(ed.menu[3].activeSelf && !ed.menu[0].activeSelf && Admins.ads.lose);
        Assert.Equal(Color.yellow, ed.blocks[12].color);
        Assert.Equal(ed.blocks[3].color, ed.colorPicker.CurrentColor);
        // Swatch 9 is picked in black and then swatch 12 in blue. Fog must turn blue, background 0
        // must stay black and only one listener may remain.
        ed.OpenPicker(9);
        ed.colorPicker.CurrentColor = Color.black;
        ed.OpenPicker(12);
        Host.Frame();
        ed.colorPicker.CurrentColor = Color.blue;
        Host.Frame();
        Assert.Equal(Color.blue, RenderSettings.fogColor);
        Assert.Equal(1, Listeners(ed.colorPicker));
        Assert.Equal(Color.black, ed.bg[0].material.GetColor("_ColorMain"));
        // OffSettings must clear the lose flag and hide the picker, and CMEditor(true) must set
        // the flag again and reopen menu 0.
        ed.OffSettings();
        Assert.False(Admins.ads.lose || ed.picker.activeSelf);
        ed.CMEditor(true);
        Assert.True(Admins.ads.lose && ed.menu[0].activeSelf);
    }

    [Fact]
    public void EditorSlidersMoveTheCameraAndHoleAndCameraDefaultRestores()
    {
        Game.Load(1, 12);
        var ed = Editor();
        Host.Frame();
        var start = ed.cam.position;
        ed.sliderCam[1].value = 2;
        ed.sliderCam[6].value = 5;
        ed.holeSlider.value = 0.5f;
        Host.Frame();
        Assert.Equal(start.y + 2, ed.cam.position.y, 3);
        // A field-of-view slider at 5 takes the default of 60 to 65, and a hole slider at 0.5
        // scales the hole to 1.5.
        Assert.Equal(65, ed.camera.fieldOfView, 3);
        Assert.Equal(1.5f, ed.hole.transform.localScale.x, 3);
        // CameraDefault must restore the starting position, a field of view of 60 and every slider
        // to 0.
        ed.CameraDefault();
        Assert.Equal(start, ed.cam.position);
        Assert.Equal(60, ed.camera.fieldOfView);
        Assert.All(ed.sliderCam, s => Assert.Equal(0, s.value));
    }

    [Fact]
    public void EditorStepsLevelsAndRooms()
    {
        Game.Load(1, 2, ("fakeLevel2", 5), ("scene2", 8));
        var ed = Editor();
        // Starting from room 8, NextRoom must leave "scene2" at 8 and PrevRoom must lower it to 7.
        // Level steps move "fakeLevel2" by one each way.
        ed.NextRoom();
        Assert.Equal(8, PlayerPrefs.GetInt("scene2"));
        ed.PrevRoom();
        Assert.Equal(7, PlayerPrefs.GetInt("scene2"));
        ed.NextLevel();
        Assert.Equal(6, PlayerPrefs.GetInt("fakeLevel2"));
        ed.PrevLevel();
        Assert.Equal(5, PlayerPrefs.GetInt("fakeLevel2"));
    }

    [Fact]
    public void PickerTesterColourPickerChildInstantiateAndLevelGeneration()
    {
        Game.Load(1, 12);
        var tester = new GameObject("Tester");
        // The object is kept inactive while its three components are wired, so their start-up code
        // sees every field set.
        tester.SetActive(false);
        var pt = tester.AddComponent<ColorPickerTester>();
        pt.renderer = tester.AddComponent<MeshRenderer>();
        pt.renderer.material = new Material(new Shader());
        pt.picker = Scenes.Add<ColorPicker>("Picker");
        var copier = tester.AddComponent<ZALRODEX_ColorPicker>();
        copier.meshPlane = Scenes.Add<MeshRenderer>("Plane");
        copier.meshPlane.material = new Material(new Shader()) { name = "plane" };
        copier.meshes.Add(Scenes.Add<MeshRenderer>("Other"));
        var child = tester.AddComponent<ZALRODEX_ChildInstantiate>();
        child.instantiateObject = Host.MakeAsset(new GameObject("Child"));
        child.listObjects.AddRange(new[] { new GameObject("L1"), new GameObject("L2") });
        child.onEnableChildI = true;
        tester.SetActive(true);
        Host.Frame();
        // The tester must paint red on start and then follow each picker change straight away.
        Assert.Equal(Color.red, pt.renderer.material.color);
        pt.picker.CurrentColor = Color.blue;
        Assert.Equal(Color.blue, pt.renderer.material.color);
        // Each listed object must get exactly one Child clone on enable, and five frames later
        // still only one.
        Assert.All(child.listObjects, o => Assert.Equal("Child(Clone)", o.transform.Cast<Transform>().Single().name));
        Host.Frames(5);
        Assert.Equal(1, child.listObjects[0].transform.childCount);
        // The copier must not have shared the plane's material after five frames, but must have
        // done so within half a second.
        Assert.NotSame(copier.meshPlane.sharedMaterial, copier.meshes[0].sharedMaterial);
        Host.Run(0.5f);
        Assert.Same(copier.meshPlane.sharedMaterial, copier.meshes[0].sharedMaterial);

        var level = Scenes.Go("Level");
        var gen = Scenes.Add<ZALRODEX_GenerationDefuldLevel>("Generator", level.transform);
        gen.childrenGeneration = Object.FindObjectOfType<LevelInfo>().transform;
        gen.bomb = Host.MakeAsset(Scenes.Go("SphereBomb", null, "Bomb"));
        gen.meshCubeDefault = new Mesh { name = "Ball" };
        // Generation must put a "PARENT" object, tagged "Child", under the level.
        gen.Generation();
        Host.Frame();
        var parent = level.transform.Cast<Transform>().Single(t => t.name == "PARENT");
        Assert.Equal("Child", parent.tag);
        var pieces = parent.Cast<Transform>().ToArray();
        // Three pieces must become spheres on layer 22 with ZALRODEX_Sphere and a mass of 0.5. The
        // bomb appears as a SphereBomb(Clone), the clone of the asset, and never as a Bomb(Clone).
        Assert.Equal(3, pieces.Count(p => p.tag == "Sphere" && p.gameObject.layer == 22 && p.GetComponent<ZALRODEX_Sphere>() && p.GetComponent<Rigidbody>().mass == 0.5f));
        Assert.Single(pieces, p => p.name == "SphereBomb(Clone)");
        Assert.DoesNotContain(pieces, p => p.name == "Bomb(Clone)");
        // The source LevelInfo must be switched off once its pieces have been generated.
        Assert.False(gen.childrenGeneration.gameObject.activeSelf);
    }
}
