/*
 * Slides panels vertically into and out of view. InitOnAwake parks the panel 1080 units above or
 * below, depending on _fromTop. ShowPanel activates its canvas, focuses the default element and
 * slides it to 0, then shakes the title, plays a drop sound and runs the callback. HidePanel drops
 * focus, slides it back out and deactivates the canvas before its callback. Tweens use
 * SetUpdate(true), so they run independently of Time.timeScale.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class Main_UI_Panel_CS : UIPanel_CS
{
    #region Inspector

    [SerializeField] protected PanelType _type;
    [SerializeField] protected bool _fromTop;
    [SerializeField] protected RectTransform _title;

    #endregion

    #region Constants

    protected const float DURATION = 0.4f, STRONG = 0.2f;
    protected const int VIBRATO = 10;

    #endregion

    #region Local variables

    /// <summary>
    /// Static, so one controller, found from the first panel initialized, is shared by every panel.
    /// </summary>
    protected static PanelsController_CS _controller;
    protected RectTransform _rtContainer;

    #endregion

    #region Properties

    public  PanelType Type => _type;

    #endregion

    #region Unity API

    public override void InitOnAwake()
    {
        if(_controller == null) _controller = GetComponentInParent<PanelsController_CS>();
        _rtContainer = (RectTransform)transform;
        _rtContainer.anchoredPosition = new Vector2(0, _fromTop ? 1080 : -1080);
        transform.localScale = Vector3.one;
    }

	public override void ShowPanel(Action func = null)
    {
        // Repeated calls while open, like HidePanel while closed, return early so a running slide
        // is not restarted.
        if(IsOpen) return;

        _isReady = false;
        _canvasGroup.ActivateCanvas(); 
        FocusDefault();

        _rtContainer.DOKill(false);
        _title.DOKill(false);
        _rtContainer.DOAnchorPosY(0, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
            ShakeTitle();
            G.SFXManager.UI_Drop();
            func?.Invoke();
        });
        SetReady(0.1f);
    }

    public override void HidePanel(Action func = null)
    {
        if(IsOpen == false) return;

        _isReady = false;
        LoseFocus();
        _rtContainer.DOKill(false);
        _rtContainer.DOAnchorPosY(_fromTop ? 1080 : -1080, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
			_canvasGroup.DeactivateCanvas();
            func?.Invoke();
        });
        SetReady(0.1f);
    }

    #endregion

    #region UI State Management

    public void ShakeTitle()
    {
        _title.DOKill(true);
        _title.DOShakeAnchorPos(DURATION, STRONG, VIBRATO, 0).SetUpdate(true);
        _title.DOShakeScale(DURATION, STRONG, VIBRATO, 0).SetUpdate(true);
    }

    #endregion
}
