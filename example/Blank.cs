using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Gives every engine reference a script reads and its scene leaves unset a blank placeholder, as
/// the scene's art and UI would fill it: an inactive object for a panel, an object with the
/// component for a component, a plain asset for a material, sprite or mesh, nine of them for a list.
/// </summary>
public static class Blank
{
    const int ListLength = 9;
    /// <summary>The root the placeholders are put under (the scene's UI).</summary>
    public static Transform Canvas;

    public static void Fill(params Component[] scripts)
    {
        foreach (var script in scripts)
            for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(script);
                    if (v is UnityEngine.Object o && o) continue;
                    string name = script.GetType().Name + "." + f.Name;
                    Type type = f.FieldType, element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                    if (element != null && (v == null || ((ICollection)v).Count == 0) && Makes(element))
                    {
                        var items = Enumerable.Range(0, ListLength).Select(i => Make(element, name + i)).ToArray();
                        var array = Array.CreateInstance(element, ListLength);
                        Array.Copy(items, array, ListLength);
                        f.SetValue(script, type.IsArray ? array : Activator.CreateInstance(type, array));
                    }
                    else if (element == null && Makes(type)) f.SetValue(script, Make(type, name));
                }
    }

    static bool Makes(Type t) => t.Assembly == typeof(GameObject).Assembly && typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(UnityEngine.Object);

    public static UnityEngine.Object Make(Type t, string name)
    {
        if (t == typeof(Material)) return new Material(new Shader()) { name = name };
        if (t == typeof(Mesh)) return new Mesh { name = "Cube" };
        if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return (UnityEngine.Object)Activator.CreateInstance(t);
        var go = new GameObject(name);
        go.transform.SetParent(Canvas, false);
        if (t == typeof(GameObject)) { go.SetActive(false); return go; }
        if (t == typeof(Transform)) return go.transform;
        var c = go.AddComponent(t);
        if (c is Renderer r) r.material = new Material(new Shader()) { name = name };
        if (c is ParticleSystem) go.AddComponent<ParticleSystemRenderer>();
        if (c is MeshFilter mf) mf.mesh = new Mesh { name = "Cube" };
        return c;
    }
}
