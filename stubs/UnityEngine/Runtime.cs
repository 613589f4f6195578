// Stand-in for the game engine's runtime services: time, input, screen, application, player prefs,
// scene switching, resources, logging and the coroutine yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => time - Host.levelLoadTime;
    }

    public enum KeyCode { None, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mousePressed = new bool[3];
        /// <summary>Host: the pointer's screen position.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];

        /// <summary>Host: the key goes down at the next frame and stays held until released.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void ReleaseKey(KeyCode key) { held.Remove(key); pressed.Remove(key); }
        /// <summary>Host: the button goes down at the next frame and stays held until released.</summary>
        public static void PressMouse(int button) => mousePressed[button] = true;
        public static void ReleaseMouse(int button) { mouse[button] = false; mousePressed[button] = false; }

        internal static void BeginFrame()
        {
            foreach (var k in pressed) { held.Add(k); down.Add(k); }
            pressed.Clear();
            for (int i = 0; i < 3; i++) if (mousePressed[i]) { mouse[i] = mouseDown[i] = true; mousePressed[i] = false; }
        }
        internal static void EndFrame() { down.Clear(); Array.Clear(mouseDown, 0, 3); }
        internal static void Reset() { held.Clear(); down.Clear(); pressed.Clear(); Array.Clear(mouse, 0, 3); Array.Clear(mouseDown, 0, 3); Array.Clear(mousePressed, 0, 3); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>Host: the screen size in pixels.</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage { ChineseSimplified, English, French, German, Italian, Japanese, Portuguese, Russian, Spanish, Korean }

    public static class Application
    {
        /// <summary>Host: the device's language.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always false in this stub, whereas Unity gives true while the game runs inside the
        /// Editor.
        /// </summary>
        public static bool isEditor => false;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Cursor { public static bool visible { get; set; } = true; }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process; Unity's PlayerPrefs are
        /// saved to disk and survive a restart.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; in Unity it is true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) { string s = message?.ToString() ?? "Null"; Host.Log.Add(s); Console.WriteLine(s); }
        public static void LogError(object message)
        {
            // The text gains an "Error: " prefix and is also kept in Host.Errors, while Unity's
            // LogError logs the message as given.
            string s = "Error: " + message; Host.Log.Add(s); Host.Errors.Add(s); Console.WriteLine(s);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> running = new List<AsyncOperation>();
        const int Frames = 5;
        int frames;
        readonly Action complete;
        internal AsyncOperation(Action complete) { this.complete = complete; running.Add(this); }
        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : Math.Min(0.9f, 0.9f * frames / (Frames - 1));
        internal static void Tick()
        {
            foreach (var op in running.ToList())
                if (++op.frames >= Frames) { op.isDone = true; running.Remove(op); op.complete?.Invoke(); }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly string path;
        internal ResourceRequest(string path) : base(null) { this.path = path; }
        public Object asset => Resources.Load(path);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Host.resources.TryGetValue(path, out var o)) return o;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // A file found on disk under the Resources folder is always read as a TextAsset
            // whatever its extension, where Unity would give the imported asset's own type, such
            // as a texture for an image.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(path);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.active;
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.RequestScene(Host.SceneIndex(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => new AsyncOperation(() => Host.RequestScene(sceneBuildIndex));
    }
}
