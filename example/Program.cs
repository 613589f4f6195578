using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game on the stand-in engine: registers the scenes, loads scene 0 and runs the frames
/// for the given game seconds (3 by default), then prints what is on screen.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3;
        Host.Reset();
        Scenes.Register();
        Host.SceneLoaded += s => Console.WriteLine("== scene " + s.buildIndex + " \"" + s.name + "\" (v " + PlayerPrefs.GetInt("v") + ")");
        Host.LoadScene(0);
        Host.Run(seconds);
        Console.WriteLine("== on screen after " + seconds + " s");
        foreach (var line in Scenes.Screen()) Console.WriteLine(line);
        return 0;
    }
}

public static partial class Scenes
{
    /// <summary>The active panels under the scene's canvas, with their texts.</summary>
    public static string[] Screen()
    {
        var canvas = GameObject.Find("Canvas");
        if (canvas == null) return new string[0];
        return canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
            .Where(t => t.GetComponents<Component>().Length == 1 || t.GetComponent<Text>() is Text x && x.text != "")
            .Select(t => t.name + (t.GetComponent<Text>() is Text x && x.text != "" ? ": " + x.text : "")).ToArray();
    }
}
