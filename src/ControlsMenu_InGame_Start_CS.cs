/*
 * Controls panel shown at the start of play, with a fading background. Back only plays a sound
 * here, and the empty Update turns off layout switching. OnPlay unpauses, opens the HUD and gives
 * control back to the player after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ControlsMenu_InGame_Start_CS : ControlsMenu_CS
{
    [SerializeField] private Image _background;
    public override void OnBackImplementation()
    {
        G.SFXManager.UI_Cancel();
    }

    protected override void Update(){}

    /// <summary>
    /// Replaces the base show: the container slides to y = 0 in 0.3 s on unscaled time. After that,
    /// the title shakes and the callback runs.
    /// </summary>
    public override void ShowPanel(System.Action func = null)
    {
        if (!IsOpen)
        {
            _isReady = false;
            _canvasGroup.ActivateCanvas();
            FocusDefault();

            _rtContainer.DOKill();
            _title.DOKill();

            _rtContainer.DOAnchorPosY(0, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                ShakeTitle();
                func?.Invoke();
            });

            SetReady(0.1f);
            // Background fades over 3 seconds, independently of the panel slide, also on unscaled
            // time so it shows while the game is paused.
            _background.DOFade(1, 3).SetUpdate(true);
        }
    }

    public override void HidePanel(System.Action func = null)
    {
        base.HidePanel(func);
        _background.DOKill();
        // This fade-out runs on scaled time, unlike the fade-in.
        _background.DOFade(0, 3);
    }

    public void OnPlay()
    {
        G.GameControl.Pause(false);
        _controller.ShowPanel(PanelType.HUD);
        // The Invoke comes after unpausing, so the 1 s delay counts on scaled time.
        Invoke("ReactivatePlayer", 1);
        G.SFXManager.UI_Confirm();
    }
    void ReactivatePlayer() => G.Player.isPlaying = true;
}
