// Starts the game as the player does, on a fresh data folder, and reads what it shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Play
{
    public static string Data;

    /// <summary>Starts the game; a null folder means a fresh one (a first run).</summary>
    public static void Start(RuntimePlatform platform = RuntimePlatform.Android, string data = null)
    {
        Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
        Host.Start(platform, Data);
    }

    /// <summary>Runs the commands in order and returns what the last one said.</summary>
    public static string Do(params string[] commands)
    {
        string said = null;
        foreach (var command in commands) said = Host.Do(command);
        return said;
    }

    public static GameObject Find(string name) =>
        Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(o => o.name == name);

    public static bool Shown(string name) => Find(name) != null;

    public static string Text(string name) => Find(name).GetComponent<Text>().text;

    public static int Printed(string start) => Engine.Lines.Count(l => l.StartsWith(start));
}
