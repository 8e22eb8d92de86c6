/*
 * Shared logic for the options panels, built on a fixed order of selectables. Index 0 is the SFX
 * slider and index 1 the music slider. Indexes 2, 3 and 4 are the vibration, controls and credits
 * buttons. Sliders write volume straight to the audio managers. The buttons change rumble or open
 * other panels, and the selection handlers animate the text and cursor of the focused entry.
 * Subclasses supply only the back behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class OptionsMenu_CS : Main_UI_Panel_CS
{
    [SerializeField]
    private Selectable[] _selectables;

    [SerializeField]
    private Text _rumbleText;


    private int _fontSize;
    private Slider _musicSlider;
    private Slider _sfxSlider;

    public override void InitOnAwake()
    {
        base.InitOnAwake();
        _fontSize = _selectables[0].GetComponentInChildren<Text>().fontSize;
        _sfxSlider = _selectables[0].GetComponent<Slider>();
        _musicSlider = _selectables[1].GetComponent<Slider>();

        // Slider values are set before the listeners are added, so loading the saved volumes does
        // not trigger the confirm sound or write the volume back.
        _sfxSlider.value = SFXManager.Instance.Volume;
        _musicSlider.value = G.MusicManager.Volume;

        _musicSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
        _sfxSlider.onValueChanged.AddListener(OnSfxVolumeChanged);
        SetRumbleText();
    }

    public override void HidePanel(System.Action func = null)
    {
        if (IsOpen)
        {
            base.HidePanel(func);
        }
    }

    void OnMusicVolumeChanged(float v)
    {
        G.MusicManager.Volume = v;
        G.SFXManager.UI_Confirm();
    }

    void OnSfxVolumeChanged(float v)
    {
        SFXManager.Instance.Volume = v;
        G.SFXManager.UI_Confirm();
    }

    /// <summary>
    /// Each button records itself as the default selection, so focus lands on it when this panel is
    /// shown again. Any other id only plays the confirm sound.
    /// </summary>
    public void OnButtonClick(int id)
    {
        switch (id)
        {
            case 2: // vibration
            {
                _currentDefaulSelected = _selectables[id]; 
                // Flips the current rumble setting, then refreshes the label from the manager's
                // resulting state rather than from a local value.
                G.RewiredManager.SetRumble(!G.RewiredManager.CanRumble);
                SetRumbleText();
                break;
            }
            case 3: // controller details
            {
                _currentDefaulSelected = _selectables[id]; 
                _controller.ShowPanel(PanelType.Controls);
                break;
            }
            case 4: // credits
            {
                _currentDefaulSelected = _selectables[id];
                _controller.ShowPanel(PanelType.Credits);
                break;
            }

            default: break;
        }
        G.SFXManager.UI_Confirm();
    }

    void SetRumbleText()
    {
        _rumbleText.text = "Vibration : " + (G.RewiredManager.CanRumble ? "ON" : "OFF");
    }

    /// <summary>
    /// Needs a Text and a Cursor_CS under the selectable, and the text's parent is bounced as well.
    /// </summary>
    public void OnButtonSelection(int id)
    {
        Text txt = _selectables[id].GetComponentInChildren<Text>();
        txt.ScaleText(true);
        txt.transform.Bounce(true, true);
        txt.transform.parent.BounceOneTime(true, false);
        _selectables[id].GetComponentInChildren<Cursor_CS>().Activate(true);
        G.SFXManager.UI_Navigation();
    }

    /// <summary>
    /// Undoes OnButtonSelection and also bounces the selectable itself, with no navigation sound.
    /// </summary>
    public void OnButtonDeselecttion(int id)
    {
        _selectables[id].transform.BounceOneTime(false, false);

        Text txt = _selectables[id].GetComponentInChildren<Text>();
        txt.ScaleText(false);
        txt.transform.Bounce(false, true);
        txt.transform.parent.BounceOneTime(false, false);
        _selectables[id].GetComponentInChildren<Cursor_CS>().Activate(false);
    }
}
