using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for a test, from empty prefs, and runs its commands with the output
/// captured.
/// </summary>
public static class Play
{
    public static StringWriter output;

    public static void Start(int seed = 1)
    {
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Engine.objects.Clear();
        Engine.components.Clear();
        Engine.quit = false;
        Time.timeScale = 1;
        Input.touches = new Touch[0];
        Global.player = new Player();
        Global.championship = null;
        Global.matchInfo = null;
        Global.gameState = Global.GameState.ChampNew;
        Global.callbackCreated = Global.startOver = false;
        Global.currentNationNum = 0;
        Loading.gameStarted = false;
        UnityEngine.Random.seed = seed;
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) Program.Run(c);
        return output.ToString();
    }

    public static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindSceneObjectsOfType(typeof(T)).FirstOrDefault();
    }

    public static GameObject Named(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }
}
