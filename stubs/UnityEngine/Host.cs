// Stand-in for the game engine's player loop: scene registry and loading, the lifecycle calls
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines,
// game time, deferred Destroy and Instantiate's deep copy. The host program (example/, tests/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal Behaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WakeTime;
        internal int YieldFrame;
        internal bool Done;
    }

    public static class Host
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static bool building;
        static int pendingScene = -1;
        internal static int frame;
        internal static float fixedTime, levelLoadTime;
        internal static Scene active;

        /// <summary>Every line the engine logged (Debug.Log, errors and exceptions of the scripts).</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The errors and exceptions among them.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Called with each scene the engine loads.</summary>
        public static event Action<Scene> SceneLoaded;
        /// <summary>Seconds of game time each frame advances (1/60 by default).</summary>
        public static float FrameTime = 1f / 60f;

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);
        public static void RegisterResource(string path, Object asset) => resources[path] = MakeAsset(asset);

        /// <summary>Builds a prefab: no lifecycle calls while it is built, then out of the scene (as MakeAsset).</summary>
        public static T Prefab<T>(Func<T> build) where T : Object
        {
            bool was = building; building = true;
            try { return MakeAsset(build()); } finally { building = was; }
        }

        /// <summary>Takes an object (a prefab) out of the scene: it gets no lifecycle calls and no Find* finds it.</summary>
        public static T MakeAsset<T>(T asset) where T : Object
        {
            GameObject go = asset is Component c ? c.gameObject : asset as GameObject;
            if (go != null) foreach (var t in go.transform.SelfAndDescendants())
                {
                    t.gameObject.isAsset = true; objects.Remove(t.gameObject);
                    behaviours.RemoveAll(b => b.gameObject == t.gameObject);
                }
            return asset;
        }

        /// <summary>Clears the engine: no scene, no prefs, time 0, empty log.</summary>
        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); resources.Clear();
            scenes.Clear(); Log.Clear(); Errors.Clear(); SceneLoaded = null;
            pendingScene = -1; frame = 0; fixedTime = levelLoadTime = 0; Time.time = 0; Time.deltaTime = FrameTime = 1f / 60f;
            Time.fixedDeltaTime = 0.02f; active = default; PlayerPrefs.DeleteAll(); Input.Reset();
            Physics.gravity = new Vector3(0, -9.81f, 0); Random.Source = new System.Random(1);
            RenderSettings.fog = false; RenderSettings.fogColor = Color.gray; Screen.width = 1080; Screen.height = 1920;
            Application.systemLanguage = SystemLanguage.English;
        }

        /// <summary>Loads a scene now (as the engine does at start-up).</summary>
        public static void LoadScene(int buildIndex) { pendingScene = buildIndex; SwitchScene(); }

        internal static void RequestScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) { Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not in the build."); return; }
            pendingScene = buildIndex;
        }
        internal static int SceneIndex(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();

        static void SwitchScene()
        {
            int index = pendingScene; pendingScene = -1;
            foreach (var g in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            active = new Scene(index, scenes[index].name);
            levelLoadTime = Time.time;
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            foreach (var g in objects.ToList()) if (!g.isAsset && g.activeInHierarchy) Wake(g);
            Debug.Log("Scene loaded: " + index + " \"" + active.name + "\"");
            SceneLoaded?.Invoke(active);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += FrameTime; Time.deltaTime = FrameTime;
            Input.BeginFrame();
            foreach (var b in Snapshot()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Invoke(b, "Start", null); }
            // Fixed steps repeat until fixed time catches up with game time, with no upper limit
            // per frame. Unity caps this catch-up through Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                fixedTime += Time.fixedDeltaTime; Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Snapshot()) if (b.started && b.isActiveAndEnabled) Invoke(b, "FixedUpdate", null);
                Physics.Step(Time.fixedDeltaTime);
                Resume(c => c.Waiting is WaitForFixedUpdate);
                Time.deltaTime = FrameTime;
            }
            foreach (var b in Snapshot()) if (b.started && b.isActiveAndEnabled) Invoke(b, "Update", null);
            // A yielded value that matches none of these tests, and is not a fixed-update or
            // end-of-frame wait, never resumes its coroutine. Unity treats an unrecognised yielded
            // object like null and resumes the coroutine on the next frame.
            Resume(c => c.Waiting == null ? c.YieldFrame < frame : c.Waiting is WaitForSeconds ? Time.time >= c.WakeTime - 1e-5f
                : c.Waiting is Coroutine w ? w.Done : c.Waiting is AsyncOperation op ? op.isDone : false);
            foreach (var b in Snapshot()) if (b.started && b.isActiveAndEnabled) Invoke(b, "LateUpdate", null);
            foreach (var b in Snapshot()) if (b.started && b.isActiveAndEnabled) Invoke(b, "OnGUI", null);
            Resume(c => c.Waiting is WaitForEndOfFrame);
            AsyncOperation.Tick();
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-6f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            if (pendingScene >= 0) SwitchScene();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds) { float end = Time.time + seconds - 1e-4f; while (Time.time < end) Frame(); }
        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        static List<MonoBehaviour> Snapshot() => behaviours.Where(Object.Alive).ToList();
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static void Register(GameObject g) { if (!g.isAsset) objects.Add(g); }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.isAsset && objects.Contains(c.gameObject))
            {
                behaviours.Add(mb);
                if (!building && c.gameObject.activeInHierarchy) WakeOne(mb);
            }
        }

        static void WakeOne(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            if (c is MonoBehaviour mb) { Invoke(mb, "Awake", null); if (Object.Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null); }
        }
        static void Wake(GameObject g)
        {
            foreach (var t in g.transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.components.ToList()) WakeOne(c);
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset || building || !objects.Contains(g)) return;
            foreach (var t in g.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeSelf) continue;
                foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) { if (!c.awoken) WakeOne(c); else if (c.enabled) Invoke(c, "OnEnable", null); }
                    else if (c.awoken)
                    {
                        StopCoroutines(r => r.Owner == c);
                        if (c.enabled) Invoke(c, "OnDisable", null);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float at) => destroyQueue.Add((obj, at));

        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) DestroyNow(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(r => r.Owner == mb);
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "OnDisable", null);
                    if (mb.awoken) Invoke(mb, "OnDestroy", null);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Exception(e.InnerException); return null; }
        }

        /// <summary>Calls a message on a script as the engine does; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Invoke(MonoBehaviour mb, string name, object arg)
        {
            if (Call(mb, name, arg) is IEnumerator routine) StartCoroutine(mb, routine);
        }

        internal static void Exception(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Log.Add(line); Errors.Add(line); Console.WriteLine(line);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { Owner = owner };
            if (routine == null) { c.Done = true; return c; }
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList()) { c.Done = true; coroutines.Remove(c); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
                if (!c.Done && coroutines.Contains(c) && ready(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                // A destroyed or inactive owner ends the coroutine here with no message, so
                // StartCoroutine on an inactive object just returns a coroutine already marked
                // done. Unity logs an error in that case and starts nothing.
                if (!Object.Alive(c.Owner) || !c.Owner.gameObject.activeInHierarchy) break;
                var top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Exception(e); break; }
                if (!more) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Waiting = y is int ? null : y;
                c.YieldFrame = frame;
                if (y is WaitForSeconds w) c.WakeTime = Time.time + w.seconds;
                return;
            }
            c.Done = true; coroutines.Remove(c);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // An object that is neither a GameObject nor a component is copied member by
                // member, so its list and array fields are shared with the original. Unity copies
                // such an asset through serialization, which gives the copy its own lists.
                var copy = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) Remap(pair.Value, map);
            Transform rt = root.transform;
            if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
            if (at.HasValue) { rt.position = at.Value.pos; rt.rotation = at.Value.rot; }
            else if (parent != null && worldStays) { rt.position = source.transform.position; rt.rotation = source.transform.rotation; }
            foreach (var t in rt.SelfAndDescendants().ToList())
            {
                objects.Add(t.gameObject);
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>()) behaviours.Add(mb);
            }
            if (!building && root.activeInHierarchy) Wake(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            map[src] = g;
            foreach (var c in src.components.Where(Object.Alive))
            {
                var copy = c.CloneFor(g);
                if (copy is Behaviour b) { b.awoken = false; b.started = false; }
                if (copy is Transform t) g.AttachTransform(t); else g.components.Add(copy);
                map[c] = copy;
            }
            if (!src.activeSelf) g.SetActive(false);
            foreach (var child in src.transform.children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = g.transform; g.transform.children.Add(cg.transform);
            }
            return g;
        }

        /// <summary>Points a copy's references into the copied hierarchy; its arrays and lists are copied by value, as the engine's serializer does.</summary>
        static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(copy, m);
                    else if (v is Array arr)
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                        f.SetValue(copy, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                        f.SetValue(copy, nl);
                    }
                }
        }
    }
}
