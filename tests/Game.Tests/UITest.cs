using System;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Tests of the intro and the start UI: the scenes' builders, an Xbox pad for both players, and the UI player's
/// presses through the EventSystem and its input module.
/// </summary>
public abstract class UITest : GameTest
{
    protected Joystick Pad;

    protected UITest() { Pad = InputHost.ConnectJoystick("Xbox One Controller", 0, 1); }

    protected static Action Scenes(BuildScene scene)
    {
        switch (scene)
        {
            case BuildScene.Intro: return IntroScene.Build;
            case BuildScene.StartUI: return StartUIScene.Build;
            case BuildScene.LoadingScene: return LoadingScene.Build;
            default: return null;
        }
    }

    /// <summary>Boots, skips the intro with a press once the prompt shows, and waits until the start UI takes input
    /// and its one-second start delay has passed.</summary>
    protected static void ToStartUI()
    {
        Boot(Scenes);
        Engine.RunSeconds(2.6f);
        Tap("UISubmit");
        Engine.RunUntil(() => !SceneManager.GetSceneByBuildIndex((int)BuildScene.Intro).isLoaded && G.PlayerUI.isPlaying, 10f);
        Engine.RunSeconds(1f);
    }

    /// <summary>From the start UI: press start, Play, the track under the cursor, then its normal (or hard) mode.</summary>
    protected static void ToGarage(bool hard = false)
    {
        ToStartUI();
        Tap("UISubmit");
        Submit();
        Submit();
        Tap("UISubmit");
        if (hard) Move(0, -1);
        Submit();
    }

    /// <summary>The UI player presses and releases a button; the frames that see it down and up run.</summary>
    protected static void Tap(string action)
    {
        InputHost.Tap(1, action);
        Engine.RunFrames(2);
    }

    /// <summary>The UI player pushes the stick (vertical -1 is down) and lets it go.</summary>
    protected static void Move(float x, float y, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            InputHost.SetAxis(1, "UIHorizontal", x);
            InputHost.SetAxis(1, "UIVertical", y);
            Engine.Step();
            InputHost.SetAxis(1, "UIHorizontal", 0f);
            InputHost.SetAxis(1, "UIVertical", 0f);
            Engine.Step();
        }
    }

    /// <summary>Waits until a panel change gives input back.</summary>
    protected static void Settle() { Engine.RunUntil(() => G.PlayerUI.isPlaying, 5f); }

    /// <summary>Taps submit (or another button) and waits for the panel change it starts.</summary>
    protected static void Submit(string action = "UISubmit")
    {
        Tap(action);
        Settle();
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static PanelsController_CS Panels { get { return Find<PanelsController_CS>(); } }

    protected static string Selected { get { return EventSystem.current.currentSelectedGameObject?.name; } }

    protected static float Alpha(Component c) { return c.GetComponent<CanvasGroup>().alpha; }

}
