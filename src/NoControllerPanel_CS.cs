/*
 * Slides a full-screen notice in from below when a controller is missing and back out when it
 * returns. All tweens use unscaled time, so they still run while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoControllerPanel_CS : UIPanel_CS
{
    [SerializeField]
    private RectTransform _panel;

    [SerializeField]
    private Image _background;

    public override void InitOnAwake()
    {

        _canvasGroup.DeactivateCanvas();
        // Parks the panel off-screen below the view. ShowPanel and HidePanel tween between this y
        // of -800 and the visible y of 200.
        _panel.anchoredPosition = new Vector3(0, -800);
    }

    public override void ShowPanel(System.Action func = null)
    {
        if (!IsOpen)
        {
            SetOnFocus();
            _canvasGroup.ActivateCanvas(1);

            // background
            _background.DOKill(false);
            _background.DOFade(0.8f, .3f).SetUpdate(true);

            _panel.DOKill(false);
            _panel.DOAnchorPosY(200, 0.6f).SetUpdate(true).SetEase(Ease.OutQuart);
        }
    }

    public override void HidePanel(System.Action func = null)
    {
        if (IsOpen)
        {
            LoseFocus();

            // background
            _background.DOKill(false);
            _background.DOFade(0f, .3f).SetUpdate(true);

            _panel.DOKill(false);
            // The canvas is deactivated only when the slide-out finishes. A ShowPanel during the
            // slide kills this tween, and its deactivation callback never runs.
            _panel.DOAnchorPosY(-800, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                _canvasGroup.DeactivateCanvas();
            });
        }
    }

    public override void OnBackImplementation()
    {

    }
}
