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
        int start = output.GetStringBuilder().Length;
        foreach (string c in commands) Program.Run(c);
        return output.ToString().Substring(start);
    }

    /// <summary>Loads a scene as Application.LoadLevel does and runs its first frame.</summary>
    public static void Load(string scene)
    {
        Engine.Load(scene);
        Run("wait 0.02");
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

/// <summary>Match helpers: a match scene started as the country pick starts it, and one shot.</summary>
public static class Match
{
    public static GameController Start(MatchInfo.MatchType type, int seed = 1, bool champ = false)
    {
        Play.Start(seed);
        if (champ)
        {
            Global.StartNewChampionship();
            Global.gameState = Global.GameState.Normal;
        }
        Global.StartNewMatch(Global.nations[0], Global.nations[1], type, 1);
        Play.Load("GameScene");
        Play.Run("click HelpOkButton");
        return Play.Find<GameController>();
    }

    /// <summary>Aims with the direction marker, kicks, stops the meter mid-swing, and shows the result a second after it.</summary>
    public static string Shoot(float dx, float dy)
    {
        Play.Run("drag DirMarker " + dx + " " + dy, "click KickButton");
        int balls = Global.matchInfo.TotalBalls();
        Play.Run("wait " + 5 / Play.Find<ShotSuccessController>().speed, "click KickButton");
        for (int i = 0; i < 40 && Global.matchInfo.TotalBalls() == balls; i++) Play.Run("wait 0.25");
        return Play.Run("wait 1", "show");
    }
}
