using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program anew for each test, with its own data folder and PlayerPrefs file.</summary>
public abstract class Play
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Directory.CreateDirectory(Folder);
        Player.DataPath = Path.Combine(Folder, "Assets");
        Player.PrefsFile = Path.Combine(Folder, "PlayerPrefs.txt");
        Player.Out = TextWriter.Null;
        Player.Lines.Clear();
        UnityEngine.Random.InitState(7);
    }
}
