/*
 * Tests stand-alone helper components in an empty scene. Empty resets the engine and loads a blank
 * scene 0, and each test then creates its components by hand, sets their fields, advances time
 * with Host.Run or Host.Frame, and checks positions, texts, prefs or UI offsets. Make<T> returns a
 * component on an inactive object, so fields can be filled before activation starts it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J17: localization; J18: sound and screen helpers, in a scene the test builds.</summary>
public class HelperTests
{
    /// <summary>
    /// Resets the engine before loading a blank scene 0, so each test starts without objects from
    /// earlier ones.
    /// </summary>
    static void Empty() { Host.Reset(); Host.RegisterScene(0, "Empty", () => { }); Host.LoadScene(0); }
    /// <summary>
    /// Inactive, so the component does not start until the test has set its fields and activates
    /// the object.
    /// </summary>
    static T Make<T>() where T : Component { var go = new GameObject(typeof(T).Name); go.SetActive(false); return go.AddComponent<T>(); }

    [Theory]
    [InlineData(SystemLanguage.German, 1, "Stufe 4")] [InlineData(SystemLanguage.Russian, 8, "Уровень 4")] [InlineData(SystemLanguage.Korean, 0, "Level 4")]
    public void LocalizationFollowsTheSystemLanguage(SystemLanguage language, int column, string level)
    {
        Empty();
        // Set before the manager is created so that it sees the language. German maps to column 1
        // and Russian to 8, while Korean falls back to column 0 and gives "Level 4".
        Application.systemLanguage = language;
        var l = new GameObject("L").AddComponent<LocalizationManager>();
        Assert.Equal(level, l.GetString("LEVEL", "4"));
        Assert.Equal(column, PlayerPrefs.GetInt("currentLanguage"));
        Assert.Equal(column, l.GetCurrentLanguage());
    }

    [Fact]
    public void LocalizationColoursMarksFillsPlaceholdersAndMissesUnknownKeys()
    {
        Empty();
        var l = new GameObject("L").AddComponent<LocalizationManager>();
        // PLAY comes back wrapped in a white color tag, and CLEARED fills its two placeholders in
        // order. An unknown key gives "String not found!" with or without arguments.
        Assert.Equal("<color=#ffffffff>Play</color>", l.GetString("PLAY"));
        Assert.Equal("3 of 9, cleared", l.GetString("CLEARED", "3", "9"));
        Assert.Equal("String not found!", l.GetString("NOPE"));
        Assert.Equal("String not found!", l.GetString("NOPE", "1", "2"));
        // Quotes keep "b, c" as one field and are stripped from it.
        Assert.Equal(new[] { "a", "b, c", "d" }, LocalizationManager.SplitCsvLine("a,\"b, c\",d"));
    }

    [Fact]
    public void AudioManagerMergesQuickPlaysIntoOneSound()
    {
        Empty();
        var a = Make<AudioManager>();
        a.source = a.gameObject.AddComponent<AudioSource>();
        // One clip is added, and 0.6 s pass before the first plays.
        a.clips.Add(new AudioClip());
        a.gameObject.SetActive(true);
        Host.Run(0.6f);
        // Two plays in the same frame give one sound, with pitch kept within 0.9 to 1.1 and volume
        // within 0.3 to 1.
        a.Play(); a.Play();
        Host.Frame();
        Assert.True(a.source.isPlaying);
        Assert.InRange(a.source.pitch, 0.9f, 1.1f);
        Assert.InRange(a.source.volume, 0.3f, 1f);
        // A fresh source shows that a play soon after the last one is held back for a frame and
        // then sounds within 0.5 s.
        a.source = Make<AudioSource>();
        a.Play();
        Host.Frame();
        Assert.False(a.source.isPlaying);
        Host.Run(0.5f);
        Assert.True(a.source.isPlaying);
    }

    [Fact]
    public void FpsMeterDrawsTheSmoothedFrameTime()
    {
        Empty();
        new GameObject("Fps").AddComponent<FPSMeter>();
        // Two seconds of frames at the host's rate smooth to 16.7 ms, 60 fps.
        Host.Run(2);
        Assert.Equal("16.7 ms (60 fps)", GUI.LastLabel);
    }

    [Theory]
    [InlineData(2400, true)] [InlineData(1920, false)]
    public void IphoneXFixActsOnlyOnTallScreens(int height, bool moved)
    {
        Empty();
        // Set before activation. At 2400 the top margin moves down by marginTop and the bottom
        // moves up by marginBottom; at 1920 both offsets stay zero.
        Screen.height = height;
        var fix = Make<IphoneXFix>();
        fix.uiMargins = fix.gameObject.AddComponent<RectTransform>();
        fix.marginTop = 80; fix.marginBottom = 40;
        fix.gameObject.SetActive(true);
        Assert.Equal(moved ? new Vector2(0, -80) : Vector2.zero, fix.uiMargins.offsetMax);
        Assert.Equal(moved ? new Vector2(0, 40) : Vector2.zero, fix.uiMargins.offsetMin);
    }

    [Fact]
    public void TiltWindowTiltsTowardThePointer()
    {
        Empty();
        var tilt = new GameObject("Window").AddComponent<TiltWindow>();
        // With the pointer at the right edge and half height, after 2 s the window is turned 5
        // degrees about y and none about x.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f);
        Host.Run(2);
        Assert.Equal(5, tilt.transform.localEulerAngles.y, 1);
        Assert.Equal(0, tilt.transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void EffectScriptsRotateTurnMoveAndEndWithTheirParticles()
    {
        Empty();
        var rot = new GameObject("Rot").AddComponent<CFX_AutoRotate>();
        // 90 degrees per second about y gives 90 after 1 s.
        rot.rotation = new Vector3(0, 90, 0);
        var dir = new GameObject("Dir").AddComponent<CFX_Demo_RandomDir>();
        var move = new GameObject("Move").AddComponent<CFX_Demo_Translate>();
        var rnd = new GameObject("Rnd").AddComponent<CFX_Demo_RandomDirectionTranslate>();
        var orbit = new GameObject("Orbit").AddComponent<CFX_Demo_RotateCamera>();
        orbit.rotationCenter = new GameObject("Center").transform;
        orbit.transform.position = new Vector3(10, 0, 0);
        // A non-looping particle system parented under rot is expected to be detached after 1 s
        // and destroyed within 0.6 s more. keep, with OnlyDeactivate and a 2 s duration, is still
        // active then and is deactivated, not destroyed, after another second.
        var ps = Make<ParticleSystem>();
        ps.loop = false;
        ps.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        ps.transform.SetParent(rot.transform);
        var keep = Make<ParticleSystem>();
        keep.loop = false; keep.duration = 2;
        keep.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        ps.gameObject.SetActive(true); keep.gameObject.SetActive(true);
        Host.Run(1);
        Assert.Equal(90, rot.transform.eulerAngles.y, 0);
        Assert.InRange(dir.transform.eulerAngles.y, 0, 360);
        // 30 units from the origin after 1 s; the orbit keeps its 10-unit distance from the center
        // and swings to z below -4.
        Assert.Equal(30, Vector3.Distance(Vector3.zero, move.transform.position), 1);
        Assert.True(rnd.transform.position.magnitude > 1);
        Assert.Equal(10, orbit.transform.position.magnitude, 2);
        Assert.True(orbit.transform.position.z < -4);
        Assert.Null(ps.transform.parent);
        Host.Run(0.6f);
        Assert.True(ps == null);
        Assert.True(keep.gameObject.activeSelf);
        Host.Run(1);
        Assert.False(keep.gameObject.activeSelf);
    }

    [Fact]
    public void SpawnPeopleSpawnsWhereAClickMeetsTheFloorWithItsToggleOn()
    {
        Empty();
        // The floor is on layer 9, a 20 by 1 by 20 box centered at the origin with its top at y
        // 0.5, and the camera looks straight down from y 10.
        var floor = new GameObject("Floor") { layer = 9 };
        floor.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        var spawn = new GameObject("Spawn").AddComponent<SpawnPeople>();
        spawn.cam = camera;
        spawn.toggle = new GameObject("Toggle").AddComponent<Toggle>();
        spawn.manPrefab = Host.MakeAsset(new GameObject("Man"));
        // A click at screen center meets the floor top, placing the man at (0, 0.5, 0).
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        Input.PressMouse(0);
        Host.Frame();
        Input.ReleaseMouse(0);
        var man = GameObject.Find("Man(Clone)");
        Assert.Equal(new Vector3(0, 0.5f, 0), man.transform.position);
        // With the toggle off, no second man appears.
        spawn.toggle.isOn = false;
        Input.PressMouse(0);
        Host.Frame();
        Input.ReleaseMouse(0);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Man(Clone)");
        // With the floor on layer 0 the click spawns nothing, so only a layer-9 hit counts.
        floor.layer = 0;
        spawn.toggle.isOn = true;
        Input.PressMouse(0);
        Host.Frame();
        Input.ReleaseMouse(0);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Man(Clone)");
    }

    [Fact]
    public void IntelageManWalksUntilItFallsOrChangesLayer()
    {
        Empty();
        var man = new GameObject("Man");
        man.AddComponent<Rigidbody>().isKinematic = true;
        // After 1 s the man has walked 4 units; once he is on layer 11 he stops moving.
        man.AddComponent<IntelageMan>();
        Host.Run(1);
        var walked = man.transform.position;
        Assert.Equal(4, walked.magnitude, 0);
        man.layer = 11;
        Host.Run(1);
        Assert.Equal(walked, man.transform.position);
        // A man placed at x 100 turns to face -x, toward the origin, within 1 s.
        var far = new GameObject("Far");
        far.transform.position = new Vector3(100, 0, 0);
        far.AddComponent<Rigidbody>().isKinematic = true;
        far.AddComponent<IntelageMan>();
        Host.Run(1);
        Assert.True(far.transform.forward.x < -0.9f);
    }
}
