/*
 * Keeps one instance across scene loads. That instance fetches the two Rewired players by id and
 * enables the current layout in Awake. Each Update sorts Rewired's last active controller into a
 * ControllerVersion by type and name. It raises OnLastControllerChanged only when that kind
 * changes. Rewired's connect and disconnect events show or hide the in-race notice through
 * G.InGameUI, and they message any StartUI_Controller_CS.
 */
using System;
using Rewired;
using RewiredConsts;
using UnityEngine;

/// <summary>
/// Persistent owner of the two Rewired players: player drives the car, playerUI runs the menus. It also
/// rumbles their controllers, tells which kind of controller was used last, switches the input layout
/// and tells the open UI when the controller is lost or found.
/// </summary>
public class RewiredManager_CS : MonoBehaviour
{
    /// <summary>
    /// A key that is absent from storage counts as on; only a saved false turns vibration off.
    /// </summary>
    private const string RUMBLE_KEY = "Rumble";
    private const string MAPS_CATEGORY = "Default";

    public static RewiredManager_CS Instance { get; private set; }

    public Player player;
    public Player playerUI;

    [SerializeField]
    private int _playerId = 0;
    [SerializeField]
    private int _playerUIId = 1;

    public event Action<ControllerVersion> OnLastControllerChanged;
    public event Action OnLayoutChanged;

    /// <summary>
    /// Starts at ControllerVersion's default value, so no event fires until the first active
    /// controller maps to a different kind.
    /// </summary>
    public ControllerVersion LastControllerVersion { get; private set; }

    public Layout CurrentLayout { get; private set; }

    /// <summary>
    /// Vibration is on until the player turns it off in the options.
    /// </summary>
    public bool CanRumble
    {
        get { return !DataInterface_CS.Haskey(RUMBLE_KEY) || DataInterface_CS.GetBool(RUMBLE_KEY); }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy is removed at once and returns before it fetches players or
            // subscribes, so only the first instance listens.
            DestroyImmediate(gameObject);
            return;
        }

        player = ReInput.players.GetPlayer(_playerId);
        playerUI = ReInput.players.GetPlayer(_playerUIId);
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        EnableLayout(CurrentLayout);
    }

    private void OnDestroy()
    {
        // A copy destroyed in Awake never subscribed, so it must leave the live instance's
        // subscriptions alone.
        if (Instance != this) return;
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    private void Update()
    {
        Controller last = ReInput.controllers.GetLastActiveController();
        if (last == null) return;

        ControllerVersion version = GetVersion(last);
        if (version != LastControllerVersion)
        {
            LastControllerVersion = version;
            if (OnLastControllerChanged != null) OnLastControllerChanged(version);
        }
    }

    private static ControllerVersion GetVersion(Controller controller)
    {
        // Checks run in order and the first match wins: keyboard or mouse, then the Ps4 strings,
        // then "joy-con" before the broader "switch" test, so a name holding both is SwitchJoycon.
        // Hardware name and name are joined and lowercased, so a match in either counts in any
        // case. Any other joystick, such as one named "wireless gamepad", counts as Xbox.
        if (controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse) return ControllerVersion.Keyboard;

        string name = (controller.hardwareName + " " + controller.name).ToLowerInvariant();
        if (name.Contains("dualshock") || name.Contains("sony") || name.Contains("ps4")) return ControllerVersion.Ps4;
        if (name.Contains("joy-con")) return ControllerVersion.SwitchJoycon;
        if (name.Contains("pro controller") || name.Contains("switch")) return ControllerVersion.SwitchFull;
        return ControllerVersion.Xbox;
    }

    /// <summary>
    /// Vibrates both players' controllers; motor -1 means every motor. Nothing happens while vibration is
    /// turned off.
    /// </summary>
    public void Rumble(float level, float duration, int motor = -1, bool stopOthers = false)
    {
        if (!CanRumble) return;

        level = Mathf.Clamp01(level);
        foreach (Player p in new[] { player, playerUI })
        {
            // A negative motor drives motors 0 and 1 without stopping others. stopOthers applies
            // only when one motor is named.
            if (motor < 0)
            {
                p.SetVibration(0, level, duration, false);
                p.SetVibration(1, level, duration, false);
            }
            else
            {
                p.SetVibration(motor, level, duration, stopOthers);
            }
        }
    }

    public void SetRumble(bool enable)
    {
        DataInterface_CS.SetBool(RUMBLE_KEY, enable);
        // Enabling only saves the flag. Disabling also stops any vibration already running on both
        // players.
        if (!enable)
        {
            player.StopVibration();
            playerUI.StopVibration();
        }
    }

    public void ChangeLayout()
    {
        CurrentLayout = CurrentLayout == Layout.LayoutA ? Layout.LayoutB : Layout.LayoutA;
        EnableLayout(CurrentLayout);
        if (OnLayoutChanged != null) OnLayoutChanged();
    }

    private void EnableLayout(Layout layout)
    {
        foreach (Layout l in new[] { Layout.LayoutA, Layout.LayoutB })
        {
            // Enables the chosen layout's maps and disables the other layout's, only for the
            // driving player. playerUI's maps are left as they are.
            player.controllers.maps.SetMapsEnabled(l == layout, MAPS_CATEGORY, l.ToString());
        }
    }

    private void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        // A joystick that connects while the driving player still has none changes nothing here.
        if (player.controllers.joystickCount == 0) return;

        if (G.InGameUI != null) G.InGameUI.ShowMissingController(false);
        StartUI_Controller_CS startUI = FindObjectOfType<StartUI_Controller_CS>();
        if (startUI != null) startUI.SendMessage("OnControllerAssigned");
    }

    private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // The controller counts as lost only when the driving player has neither a joystick nor a
        // keyboard left. With a keyboard assigned, unplugging a pad does nothing.
        if (player.controllers.joystickCount > 0 || player.controllers.hasKeyboard) return;

        // In a race the game pauses under the notice, and the player resumes from the pause menu.
        if (G.GameControl != null) G.GameControl.OpenPauseMenu();
        if (G.InGameUI != null) G.InGameUI.ShowMissingController(true);
        StartUI_Controller_CS startUI = FindObjectOfType<StartUI_Controller_CS>();
        if (startUI != null) startUI.SendMessage("OnNoController");
    }
}
