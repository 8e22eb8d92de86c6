using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the build list, loads the boot scene and runs frames until the intro scene is
/// active, then prints the log and the active scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BootScene.RegisterBuildList();
        SceneManager.LoadScene((int)BuildScene.Boot);
        Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.Intro, 30f);

        foreach (string line in Debug.Lines) Console.WriteLine(line);
        Console.WriteLine("Save file folder: " + Application.persistentDataPath);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name + " (" + Time.unscaledTime.ToString("0.00") + " s)");
    }
}
