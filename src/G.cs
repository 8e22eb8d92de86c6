/*
 * Static shortcuts that read each manager's Instance on every access, so nothing is cached.
 * DataManager, PlayerUI and Player dereference an instance, so they need GameManager_CS or
 * RewiredManager_CS to exist first.
 */
using Rewired;
using UnityEngine;

public static class G
{
    public const float TIME_SCALE = 2.0f;

    public static Initializer_CS Initializer { get { return Initializer_CS.Instance; } }

    public static GameManager_CS GameManager { get { return GameManager_CS.Instance; } }

    public static GUI_Manager_CS GuiManager { get { return GUI_Manager_CS.Instance; } }

    public static DataManager_CS DataManager { get { return GameManager_CS.Instance.dataManager; } }

    public static RewiredManager_CS RewiredManager { get { return RewiredManager_CS.Instance; } }

    public static Player PlayerUI { get { return RewiredManager_CS.Instance.playerUI; } }
    public static Player Player { get { return RewiredManager_CS.Instance.player; } }

    public static GameControl_CS GameControl { get { return GameControl_CS.Instance; } }

    public static InGameUIController_CS InGameUI { get { return InGameUIController_CS.Instance; } }

    /// <summary>
    /// The global:: prefix is needed because, inside G, the names MusicManager and SFXManager refer
    /// to these properties rather than to the types.
    /// </summary>
    public static MusicManager MusicManager { get { return global::MusicManager.Instance; } }
    public static SFXManager SFXManager { get { return global::SFXManager.Instance; } }

    public static Analytics_CS Analytics { get { return Analytics_CS.Instance; } }
}
