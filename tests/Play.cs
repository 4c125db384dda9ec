/*
 * Gives each test its own copy of Gestures.json under a temporary Assets folder, silences the
 * player's output, clears its logged lines and seeds Random; Dispose deletes the folder. Tests run
 * one at a time because Player's paths and lines are static and shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program anew for each test, with its own data folder and PlayerPrefs file.</summary>
public abstract class Play : IDisposable
{
    protected static void Run(params string[] commands)
    {
        foreach (string c in commands)
            Host.Run(c);
    }

    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected string Gestures => Path.Combine(Player.DataPath, "Resources", "Data", "Gestures.json");

    protected Play()
    {
        Directory.CreateDirectory(Folder);
        Player.DataPath = Path.Combine(Folder, "Assets");
        Directory.CreateDirectory(Path.Combine(Player.DataPath, "Resources", "Data"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Data", "Gestures.json"), Gestures);
        Player.PrefsFile = Path.Combine(Folder, "PlayerPrefs.txt");
        Player.Out = TextWriter.Null;
        Player.Lines.Clear();
        // A fixed seed makes the random level layout the same on every run.
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Directory.Delete(Folder, true);
}
