/*
 * Runs the in-game HUD as a single shared instance and forwards requests from gameplay code to the
 * HUD, splats, cleaner effect and missing-controller panel. Awake claims the instance and holds
 * the player still. Start then waits and decides whether the first-game controls panel must appear
 * before play begins. The other methods pass straight through to the serialized child components
 * or to the PanelsController_CS on the same GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameUIController_CS : MonoBehaviour
{
    private static InGameUIController_CS _instance;
    public static InGameUIController_CS Instance { get { return _instance; } }

    [SerializeField]
    private HudController_CS _hud;
    [SerializeField]
    private NoControllerPanel_CS _missingControllerPanel;
    [SerializeField]
    private Splats_CS _splats;

    private CleanerEffect_CS _cleaner;

    /// <summary>
    /// A second copy destroys its own GameObject at once and returns, so it never touches the
    /// player state or looks up a cleaner.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        G.Player.isPlaying = false;
        // Looked up once here, so HideSplats with the cleaner only works if a CleanerEffect_CS
        // already exists when this object awakes.
        _cleaner = FindObjectOfType<CleanerEffect_CS>();
    }

    /// <summary>
    /// Runs as a coroutine. On a normal run the player is released after 1.5 s. On the first game
    /// the delay is 3.5 s, the game is paused instead, and the controls panel is shown. In both
    /// cases the player UI becomes active at the end.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        if (G.GuiManager.MustShowControlsAtFirstGame)
        {
			yield return new WaitForSeconds(2f);
            // The flag is cleared before the panel opens, so the controls are shown on only one
            // first game.
            G.GuiManager.MustShowControlsAtFirstGame = false;
            G.GameControl.Pause(true);
            // show controls at fist run
            ShowPanel(PanelType.Controls_Start);
        }
        else
        {
            // show normally
            G.Player.isPlaying = true;
        }
        G.PlayerUI.isPlaying = true;
    }

    public void ShowPanel(PanelType type)
    {
        GetComponent<PanelsController_CS>().ShowPanel(type);
    }
    public void SetPowerups(int springs, int sponges)
    {
        _hud.SetPowerups(springs, sponges);
    }

    /// <summary>
    /// Shows the waypoint message for the amount first, then adds the same amount to the HUD coin
    /// display.
    /// </summary>
    public void Reward(int coins)
    {
        _hud.GetMessageController().Waypoint(coins);
        _hud.UpdateCoinsForReward(coins);
    }

    public Messages_CS GetMessagesController()
    {
        return _hud.GetMessageController();
    }

    public ProgressBar_CS GetProgressBar()
    {
        return _hud.GetProgressBar();
    }

    public HUD_KamikazeIndicator_CS GetKamikazeIndicator()
    {
        return _hud.GetKamikazeIndicator();
    }

    public void CountDown(Action onFinish)
    {
        _hud.GetCountDown().CountDown(onFinish);
    }

    public void StopCountDown()
    {
        _hud.GetCountDown().Stop();
    }

    public void ShowSplats(Color color)
    {
        _splats.ShowSplats(color);
    }

    /// <summary>
    /// With the cleaner, the cleaning effect starts and the splats are hidden in the same call, not
    /// after the effect finishes.
    /// </summary>
    public void HideSplats(bool whitCleaner)
    {
        if (whitCleaner)
        {
            _cleaner.Clean();
        }
        _splats.HideSplats();
    }

    public void ShowMissingController(bool enable)
    {
        if (enable)
        {
            _missingControllerPanel.ShowPanel();
        }
        else
        {
            _missingControllerPanel.HidePanel();
        }
    }
}
