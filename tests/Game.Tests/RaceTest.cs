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

    /// <summary>Boots, runs the setup (saved values), and loads the race.</summary>
    protected static void LoadRace(bool firstGame = false, Action setup = null)
    {
        Boot(s => s == BuildScene.LoadingScene ? LoadingScene.Build : s == BuildScene.Track0_Normal ? RaceScene.Build : (Action)null);
        G.GuiManager.MustShowControlsAtFirstGame = firstGame;
        setup?.Invoke();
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
    protected static void StartRace(Action setup = null)
    {
        LoadRace(false, setup);
        Engine.RunUntil(() => GC.IsStarted);
    }

    /// <summary>A UI player's press, once the UI takes input.</summary>
    protected static void Press(string action, float axis = 1f)
    {
        Engine.RunUntil(() => G.PlayerUI.isPlaying, 10f);
        bool move = action == "UIVertical" || action == "UIHorizontal";
        if (move) InputHost.SetAxis(1, action, axis);
        else InputHost.Tap(1, action);
        Engine.Step();
        if (move) InputHost.SetAxis(1, action, 0f);
        Engine.Step();
    }

    protected static void ShowsPanel(PanelType type)
    {
        Engine.RunUntil(() => Panels.LastPanel == type && Panels.GetPanel(type).IsOpen && G.PlayerUI.isPlaying, 10f);
    }


    /// <summary>A track piece: a trigger box at x on the ground line, with the scripts given.</summary>
    protected static GameObject Piece(string name, float x, params Type[] scripts)
    {
        var piece = new GameObject(name, new[] { typeof(BoxCollider2D) }.Concat(scripts).ToArray());
        piece.transform.position = new Vector3(x, 1.5f, 0f);
        piece.GetComponent<BoxCollider2D>().isTrigger = true;
        return piece;
    }

    /// <summary>A child made before its scripts, so a prefab's parts stay asleep.</summary>
    protected static GameObject Part(string name, Transform parent, params Type[] scripts)
    {
        var part = new GameObject(name);
        part.transform.SetParent(parent, false);
        foreach (Type t in scripts) part.AddComponent(t);
        return part;
    }

    protected static void Touch(GameObject piece, Component by = null)
    {
        Physics2D.TriggerEnter((by ?? Car).GetComponent<Collider2D>(), piece.GetComponent<Collider2D>());
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
