using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game's scenes as the player meets them, on a clean engine.</summary>
public static class Game
{
    /// <summary>A clean engine with the example's scenes; prefs are set before the scene loads.</summary>
    public static void Load(int scene, int? v = null, params (string key, int value)[] prefs) => Load(scene, v, null, prefs);

    /// <summary>As Load, with setup run after the scenes and prefabs are registered, before the scene loads.</summary>
    public static void Load(int scene, int? v, System.Action setup, params (string key, int value)[] prefs)
    {
        Host.Reset();
        VoodooSauce.VideoAvailable = true; VoodooSauce.GdprApplies = false; VoodooSauce.AbTests = new string[0];
        VoodooSauce.SetPlayerCohort(null); VoodooSauce.InterstitialConditions = null;
        LevelBased.level = 0;
        Scenes.Register();
        setup?.Invoke();
        if (v.HasValue) PlayerPrefs.SetInt("v", v.Value);
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        if (scene == 1 && PlayerPrefs.HasKey("level")) LevelBased.level = PlayerPrefs.GetInt("level");
        Host.LoadScene(scene);
        Host.Frames(2);
    }

    /// <summary>Fails with the first error the engine logged, if any.</summary>
    public static void NoErrors() { if (Host.Errors.Count > 0) Assert.Fail(Host.Errors[0]); }

    /// <summary>Reports a contact as the engine's physics would: message sent to the trigger's object.</summary>
    public static void Contact(GameObject trigger, string message, GameObject other) => trigger.SendMessage(message, other.GetComponent<Collider>());
    public static GameObject Hole => Named("Hole");
    static Transform LevelRoot => Find<LevelInfo>()?.transform ?? Find<BB2.LevelInfo>().transform;
    public static GameObject[] Blocks => LevelRoot.GetComponentsInChildren<Transform>(true).Where(t => t.tag == "Player").Select(t => t.gameObject).ToArray();
    public static GameObject InLevel(string name) => LevelRoot.Cast<Transform>().First(t => t.name == name).gameObject;

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static GameObject Named(string name) => GameObject.Find(name);
    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    public static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));
}
