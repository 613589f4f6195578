// Stand-in for the game engine's rendering, sound and animation components: they hold state only
// (nothing is drawn or played), so the scripts can set and read it; an Animator sends the animation
// events of the clips its triggers play.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Shader : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = "Material"; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color value) => props[property] = value;
        public Color GetColor(string property) => props.TryGetValue(property, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string property, float value) => props[property] = value;
        public float GetFloat(string property) => props.TryGetValue(property, out var v) && v is float f ? f : 0;
    }

    public class Renderer : Component
    {
        Material mat;
        bool own;
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public Material sharedMaterial { get => mat; set { mat = value; own = false; } }
        /// <summary>The renderer's own copy, made on first read.</summary>
        public Material material
        {
            get { if (!own && mat != null) { mat = new Material(mat) { name = mat.name + " (Instance)" }; own = true; } return mat; }
            set { mat = value; own = false; }
        }
        internal override Component CloneFor(GameObject go) { var r = (Renderer)base.CloneFor(go); r.own = false; return r; }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class MeshFilter : Component
    {
        Mesh m;
        bool own;
        public Mesh sharedMesh { get => m; set { m = value; own = false; } }
        /// <summary>The filter's own copy, named "&lt;name&gt; Instance", made on first read.</summary>
        public Mesh mesh
        {
            get { if (!own && m != null) { m = new Mesh { name = m.name + " Instance" }; own = true; } return m; }
            set { m = value; own = false; }
        }
        internal override Component CloneFor(GameObject go) { var f = (MeshFilter)base.CloneFor(go); f.own = false; return f; }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        float playedAt = Time.time;
        public bool loop = true;
        public float duration = 1;
        public Color startColor = Color.white;
        public bool isPlaying => playing && (loop || Time.time - playedAt < duration);
        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;
        /// <summary>Alive while it (or, with withChildren, a child system) still plays; it plays from its creation.</summary>
        public bool IsAlive(bool withChildren)
        {
            if (gameObject.activeInHierarchy && isPlaying) return true;
            if (withChildren) foreach (Transform c in transform) foreach (var p in c.GetComponents<ParticleSystem>()) if (p.IsAlive(true)) return true;
            return false;
        }
        internal override Component CloneFor(GameObject go) { var p = (ParticleSystem)base.CloneFor(go); p.playedAt = Time.time; return p; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>A perspective ray through the screen point, the camera looking along its forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float ny = (p.y / Screen.height * 2 - 1) * tan, nx = (p.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order.</summary>
        public readonly List<string> Triggers = new List<string>();
        /// <summary>Set by the host: per trigger, the length of the clip it plays and the function its animation event calls at the end.</summary>
        public readonly Dictionary<string, (float length, string function)> Clips = new Dictionary<string, (float, string)>();
        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (Clips.TryGetValue(name, out var clip)) Host.StartCoroutine(this, AnimationEvent(clip.length, clip.function));
        }
        /// <summary>As the engine sends an animation event: the function goes to the Animator's object once the clip has played.</summary>
        IEnumerator AnimationEvent(float length, string function)
        {
            yield return new WaitForSeconds(length);
            gameObject.SendMessage(function);
        }
    }

    public class Animation : Behaviour
    {
        public string clip = "";
        public float length = 1;
        float playStart = float.NegativeInfinity;
        public bool isPlaying => Time.time - playStart < length;
        public bool Play() { playStart = Time.time; return true; }
        public bool Play(string animation) { clip = animation; return Play(); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter }

    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The last text drawn with Label.</summary>
        public static string LastLabel { get; private set; }
        public static void Label(Rect position, string text, GUIStyle style) => LastLabel = text;
    }
}
