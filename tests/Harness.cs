using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game on its own save folder, driven as the player drives it, with every
/// exception the frames log collected.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Exceptions = new List<string>();
    protected readonly List<string> Log = new List<string>();

    // TimeUtils keeps the physics step it first sees for the whole process; the tests share one
    // process, so it starts once, at the engine's default step.
    static GameTest()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TimeUtils).TypeHandle);
    }

    protected GameTest()
    {
        Host.LogToConsole = false;
        Host.Logged += OnLogged;
        Start();
    }

    private void OnLogged(LogType type, string message)
    {
        Log.Add(type + ": " + message);
        if (type == LogType.Exception) Exceptions.Add(message);
    }

    /// <summary>Starts the game (again) on this test's save folder and runs its first second.</summary>
    protected void Start()
    {
        Startup.Run(DataPath);
        Host.Run(1f);
    }

    /// <summary>Quits as the player does and starts again on the same save.</summary>
    protected void Restart()
    {
        Host.Quit();
        Start();
    }

    protected static string Do(string command) { return Player.Command(command); }

    protected static string Screen() { return Player.Screen(); }

    public void Dispose()
    {
        Host.Logged -= OnLogged;
        Host.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
