using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh process as the player starts it: the host's scenes, an empty save folder, scene 0 loaded.</summary>
public abstract class Game : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        LoadOnClick.introShown = false;
        Scenes.Register();
        Engine.LoadScene(Scenes.StartScreen);
    }

    protected static void Click(string path, string method, object arg = null) { Program.Click(path, method, arg?.ToString()); }
    protected static void Wait(float seconds) { Program.Wait(seconds); }
    protected static string Show(string path) { return Program.Show(path); }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
