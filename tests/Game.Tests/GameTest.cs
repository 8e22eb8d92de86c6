using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, an empty save store and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "hillracer-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        DataInterface_CS.Initialize();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    /// <summary>
    /// Whether a clip was started on any audio source.
    /// </summary>
    protected static bool Played(string clip) { return AudioSource.Played.Any(c => c != null && c.name == clip); }

    /// <summary>
    /// Boots as the game does, through the boot scene, until the given scene is active.
    /// </summary>
    protected static void Boot(Func<BuildScene, Action> builders = null, BuildScene until = BuildScene.Intro)
    {
        BootScene.RegisterBuildList(builders);
        SceneManager.LoadScene((int)BuildScene.Boot);
        Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)until);
    }
}
