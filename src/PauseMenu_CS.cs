/*
 * Base pause panel that dims the screen with a background fade and animates its buttons on
 * selection. Show acts only while closed and hide only while open. Both fades run on unscaled
 * time, so they still play when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PauseMenu_CS : Main_UI_Panel_CS {
    [SerializeField]
    private Button[] _buttons;
    [SerializeField]
    private Image _background;

    public override void ShowPanel(System.Action func = null) {
        if (!IsOpen) {
            base.ShowPanel(func);
            _background.DOKill();
            // Alpha is reset to zero so each opening fades from fully transparent up to 0.8 over
            // 0.3 s.
            _background.color = new Color(0,0,0,0);
            _background.DOFade(0.8f, 0.3f).SetUpdate(true);
        }
    }

    public override void HidePanel(System.Action func = null) {
        if (IsOpen) {
            base.HidePanel(func);

            // The backdrop stays dark when moving on to another panel such as Options and fades
            // out only when no panel follows.
            if (_controller.PanelToShow == PanelType.None) {
                _background.DOKill();
                _background.DOFade(0, 0.3f).SetUpdate(true);
            }
        }
    }

    public void OnButtonSelect(int id) {
        _buttons[id].GetComponentInChildren<Cursor_CS>().Activate(true);
        var text = _buttons[id].GetComponentInChildren<Text>();
        text.ScaleText(true);
        text.transform.parent.BounceOneTime(true, false);
        text.transform.Bounce(true, true);
        G.SFXManager.UI_Navigation();
    }
    public void OnButtonDeselect(int id) {
        _buttons[id].GetComponentInChildren<Cursor_CS>().Activate(false);
        Text text = _buttons[id].GetComponentInChildren<Text>();
        text.ScaleText(false);
        text.transform.parent.BounceOneTime(false, false);
        text.transform.Bounce(false, true);
    }

    public override void OnBackImplementation() {
    }
}
