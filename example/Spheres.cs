using UnityEngine;

public static partial class Scenes
{
    static void RegisterSpheresLevels() { }
    static void Spheres() { NewCanvas(); }
}
