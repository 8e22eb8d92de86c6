/*
 * Base panel that shows the control map of the last used controller type. It subscribes to
 * controller and layout changes in Awake and unsubscribes in OnDestroy. Both events go through
 * SetMap, which hides every map and shows the matching one. While focused, the panel switches
 * layout on the "Upgrade" button.
 */
using UnityEngine;
using Rewired;
using RewiredConsts;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public abstract class ControlsMenu_CS : Main_UI_Panel_CS
{
    //Referências
    [SerializeField] private GameObject[] _controllersMaps;
    /// <summary>
    /// Optional; when it is null, the configuration texts are left alone.
    /// </summary>
    [SerializeField] private GameObject _configButton;
    [SerializeField] private Text  _configText, _configButtonText;

    private void Awake()
    {
        G.RewiredManager.OnLastControllerChanged += OnControllerChanged;
        G.RewiredManager.OnLayoutChanged += OnLayoutChanged;

        SetMap();
    }

    protected virtual void Update()
    {
        if (IsOnFocus && G.PlayerUI.GetButtonDown("Upgrade"))
        {
            // Here the layout only switches; the map itself is redrawn by the OnLayoutChanged
            // callback.
            G.RewiredManager.ChangeLayout();
            G.SFXManager.UI_Confirm();
        }
    }

    void SetMap()
    {
        //Baixa todos os mapas
        foreach (var map in _controllersMaps)
            map.SetActive(false);

        // The array index is the enum's int value, so _controllersMaps must follow
        // ControllerVersion's order. Any version not listed falls back to the Xbox map.
        int map_id = 0;
        switch (G.RewiredManager.LastControllerVersion)
        {
            case ControllerVersion.Xbox:
                map_id = (int)ControllerVersion.Xbox;
                break;
            case ControllerVersion.Ps4:
                map_id = (int)ControllerVersion.Ps4;
                break;
            case ControllerVersion.SwitchJoycon:
                map_id = (int)ControllerVersion.SwitchJoycon;
                break;
            case ControllerVersion.SwitchFull:
                map_id = (int)ControllerVersion.SwitchFull;
                break;
            case ControllerVersion.Keyboard:
                map_id = (int)ControllerVersion.Keyboard;
                break;
            default:
                map_id = (int)ControllerVersion.Xbox;
                break;
        }

        // Joycon maps have no layout variants, so the configuration button and text are hidden for
        // them.
        if(map_id != (int)ControllerVersion.SwitchJoycon)
        {
            // By this layout, child 1 holds the LayoutA picture and child 2 the LayoutB picture.
            var map = _controllersMaps[map_id].transform.GetChild(1);
            map.gameObject.SetActive(G.RewiredManager.CurrentLayout == Layout.LayoutA);

            _controllersMaps[map_id].transform.GetChild(2).gameObject.SetActive(G.RewiredManager.CurrentLayout == Layout.LayoutB);

            //Coloca o texto com a disponibilidade pra troca de controles
            if (_configButton != null)
            {
                _configButton.SetActive(true);
                // The text shows the current layout number and the button the other one: with
                // layout value 0 they read "Configuration 1" and "Configuration 2", and with value
                // 1 they swap.
                _configText.text = "Configuration " + ((int)G.RewiredManager.CurrentLayout + 1);
                _configButtonText.text = "Configuration " + (((int)G.RewiredManager.CurrentLayout + 1) % 2 + 1);
                _configText.gameObject.SetActive(true);

            }

        }
        else
        {
            if (_configButton != null)
            {
                _configButton.SetActive(false);
                _configText.gameObject.SetActive(false);
            }
        }

        _controllersMaps[map_id].SetActive(true);
    }

    #region ON CHANGE CONTROLLER CALLBACKS
    void OnControllerChanged(ControllerVersion version)
    {
        SetMap();
    }
    void OnLayoutChanged()
    {
        SetMap();
    }
    #endregion

    private void OnDestroy()
    {
        G.RewiredManager.OnLastControllerChanged -= OnControllerChanged;
        G.RewiredManager.OnLayoutChanged -= OnLayoutChanged;
    }
}
