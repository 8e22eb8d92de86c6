using System;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Races on track 0 (easy), loaded from the boot as the map's Play does, through the loading scene.
/// </summary>
public abstract class RaceTest : GameTest
{
    protected static GameControl_CS GC { get { return G.GameControl; } }
    protected static Vehicle_CS Car { get { return G.GameControl.Car; } }
    protected static PanelsController_CS Panels { get { return G.InGameUI.GetComponent<PanelsController_CS>(); } }
    protected static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }

    protected static void LoadRace(bool firstGame = false)
    {
        Boot(s => s == BuildScene.LoadingScene ? LoadingScene.Build : s == BuildScene.Track0_Normal ? RaceScene.Build : (Action)null);
        G.GuiManager.MustShowControlsAtFirstGame = firstGame;
        G.GameManager.Play();
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Track0_Normal" && GC != null);
        Engine.Step();
        Ground(true);
    }

    /// <summary>The wheels touch the ground, or leave it.</summary>
    protected static void Ground(bool on)
    {
        Collider2D ground = GameObject.Find("Ground").GetComponent<Collider2D>();
        foreach (ColliderCheck wheel in Car.GetComponentsInChildren<ColliderCheck>())
        {
            if (on) Physics2D.CollisionEnter(wheel.GetComponent<Collider2D>(), ground);
            else Physics2D.CollisionExit(wheel.GetComponent<Collider2D>(), ground);
        }
    }

    /// <summary>Loads the race and runs the countdown to GO.</summary>
    protected static void StartRace()
    {
        LoadRace();
        Engine.RunUntil(() => GC.IsStarted);
    }

    /// <summary>A UI player's press, once the UI takes input.</summary>
    protected static void Press(string action, float axis = 1f)
    {
        Engine.RunUntil(() => G.PlayerUI.isPlaying, 10f);
        if (action == "UIVertical") InputHost.SetAxis(1, action, axis);
        else InputHost.Tap(1, action);
        Engine.Step();
        if (action == "UIVertical") InputHost.SetAxis(1, action, 0f);
        Engine.Step();
    }

    protected static void ShowsPanel(PanelType type)
    {
        Engine.RunUntil(() => Panels.LastPanel == type && Panels.GetPanel(type).IsOpen && G.PlayerUI.isPlaying, 10f);
    }

    protected static bool Played(string clip) { return AudioSource.Played.Any(c => c != null && c.name == clip); }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
