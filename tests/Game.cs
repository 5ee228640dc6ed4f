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
