/*
 * What every test shares: PlayerPrefs in a temporary folder of its own, the program started anew
 * (the game's and the engine's static state cleared, as a new run has it), the host's commands,
 * and no script error left in the engine's log at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    readonly string prefs = Directory.CreateTempSubdirectory("prefs").FullName;

    protected Game() => Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, prefs);

    /// <summary>Starts the program as a new run does, screen size from its argument.</summary>
    protected void Start(int width = 1920, int height = 1080)
    {
        PlayerLoop.Reset();
        foreach (var field in typeof(globalManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        Screen.SetResolution(width, height, true);
        Host.Start();
    }

    /// <summary>Runs the host's commands, one a line; returns what they print.</summary>
    protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));

    protected static string Show() => Host.Execute("show");

    protected static T Script<T>(string path) => Host.Find(path).GetComponent<T>();

    public void Dispose()
    {
        var errors = PlayerLoop.errors.ToList();
        PlayerLoop.Reset();
        Directory.Delete(prefs, true);
        Assert.Empty(errors);
    }
}

/// <summary>The player's moves in a level, as the host's commands make them.</summary>
public abstract class Level : Game
{
    protected static void Play(string mode = "normal") => Run("call menuCanvas loadGameLevel " + mode, "frames 40");

    protected static void Touch(string button) => Run("down " + button, "up " + button);

    protected static Transform Hero => Host.Find("currentMoveHero").transform;

    protected static flipController Flipper => Script<flipController>("flipHero(Clone)");

    /// <summary>Stands the hero at the far edge of the raised block, facing the drop, and sets up a flip.</summary>
    protected static void SetFlip()
    {
        Run("pose currentMoveHero -19.7 5.87 0 0 0 0", "frames 2");
        Touch("setFlipButton");
        Run("frames 1");
    }

    /// <summary>Crouch, jump, first trick, open out, with the time the hero takes between them.</summary>
    protected static void TouchThrough()
    {
        Touch("bigButton");
        Run("frames 50");
        Touch("bigButton");
        Run("frames 20");
        Touch("bigButton");
        Run("frames 5");
        Touch("bigButton");
        Run("frames 5");
    }

    /// <summary>The physics of the flight: the pelvis turns head down and up again once a flip, 7.2 over the
    /// ground, then the right foot meets the ground at (x, ground, z) below the edge.</summary>
    protected static void Land(int flips, float zAngle = 180, float x = -22, float ground = 0, float z = 0, float yaw = 180)
    {
        for (int i = 0; i < flips; i++) Run($"pose pelvis {x} {ground + 7.2f} {z} 0 {yaw} 10", "frames 1", $"pose pelvis {x} {ground + 7.2f} {z} 0 {yaw} 180", "frames 1");
        Run($"pose pelvis {x} {ground + 1.2f} {z} 0 {yaw} {zAngle}", $"collide footR ground {x} {ground} {z}", "frames 1");
    }
}
