using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, an empty temporary persistentDataPath and no PlayerPrefs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder;

    protected GameTest()
    {
        Engine.Reset();
        Debug.echo = false;
        folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = Path.Combine(folder, "save");
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    /// <summary>A file the game wrote inside persistentDataPath.</summary>
    protected static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, name);

    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
}
