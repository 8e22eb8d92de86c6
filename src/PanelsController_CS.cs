/*
 * Owns the UI panels found under this canvas, keyed by their PanelType, and switches between them.
 * ShowPanel records PanelToShow and LastPanel for the panels to read, hides every other panel and
 * shows the requested one. It then blocks player controls until all panels report IsReady.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PanelsController_CS : MonoBehaviour {
    [SerializeField]
    private PanelType _defaultMenu;
    protected Dictionary<PanelType, Main_UI_Panel_CS> _panels = new Dictionary<PanelType, Main_UI_Panel_CS>();
    public System.Action<PanelType, PanelType> OnShowPanel;

    private bool _changingMenu;
    private bool _initialized;

    public bool ChangingMenu { get { return _changingMenu; } }

    public PanelType PanelToShow { get; private set; }
    public PanelType LastPanel { get; private set; }

    private void Awake() {
        Initialize();
    }

    public void Initialize() {
        // Initialize is public and is also called from Awake, so this flag makes any repeat call a
        // no-op.
        if (_initialized) return;
        _initialized = true;

        var canvas = GetComponent<Canvas>();
        if (canvas.worldCamera == null) {
            canvas.worldCamera = Camera.main;
        }

        var panels = GetComponentsInChildren<Main_UI_Panel_CS>();
        // ToDictionary throws if two child panels share a Type, and the loop below then
        // initializes each panel.
        _panels = panels.ToDictionary(panel => panel.Type, panel => panel);

        foreach (var panel in panels) {
            panel.Initialize();
            _panels[panel.Type] = panel;
        }

        LastPanel = _defaultMenu;
        if (_defaultMenu != PanelType.None) {
            _panels[_defaultMenu].ShowPanel();
        }
    }

    public void ShowPanel(PanelType type, bool reactivateControls = true) {
        // PanelToShow is set before any HidePanel call, so a hiding panel can check where the menu
        // is going.
        PanelToShow = type;
        _changingMenu = true;

        G.PlayerUI.isPlaying = false; // Deactivate controls

        foreach (var panel in _panels.Values) {
            if (panel.Type != type) {
                panel.HidePanel();
            }
        }

        if (type != PanelType.None) {
            _panels[type].ShowPanel();
        }

        LastPanel = type;

        // Stopping first leaves at most one waiting coroutine, so an earlier switch cannot
        // re-enable controls in the middle of this one.
        StopCoroutine("ReactivateControls");
        if (reactivateControls) {
            StartCoroutine("ReactivateControls");
        }
    }

    IEnumerator ReactivateControls() {
        foreach (var panel in _panels.Values) {
            // Panels are awaited one after another, so controls stay off until all of them are
            // ready, not just the shown one.
            yield return new WaitUntil(() => panel.IsReady);
        }

        G.PlayerUI.isPlaying = true; // Activate controls
        _changingMenu = false;
        yield return null;
    }

    public Main_UI_Panel_CS GetPanel(PanelType type) {
        return _panels[type];
    }
}
