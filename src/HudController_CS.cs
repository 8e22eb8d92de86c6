/*
 * Drives the in-race HUD panel. On awake it subscribes to coin changes, caches the RectTransforms
 * of the progress bar, power-up dash, dashboard and timer box, fills the coin display and starts
 * refreshing the timer on a repeat. ShowPanel bounces those four elements onto the screen after a
 * short delay. HidePanel slides them off, then deactivates the canvas and runs the callback. All
 * tweens use SetUpdate(true), so they ignore Time.timeScale. OnDestroy removes the coin
 * subscription so the data manager holds no handler for a destroyed panel.
 */
using UnityEngine;
using DG.Tweening;
using System;
using TMPro;


public class HudController_CS : Main_UI_Panel_CS {
    /// <summary>
    /// Exit tweens take 0.4 seconds with no delay. Entry tweens take 0.7 seconds and begin after a
    /// 0.2 second wait.
    /// </summary>
    float _outTime = 0.4f;
    Ease _outEase = Ease.InBack;
    float _inDelay = 0.2f;
    float _inTime = 0.7f;

    #region REFERENCES

    [SerializeField]
    private ProgressBar_CS _progressBar;

    [SerializeField]
    private PowerUpDash_CS _powerUpDash;

    [SerializeField]
    private Dashboard_CS _dashBoard;

    [SerializeField]
    private Messages_CS _messageController;

    [SerializeField]
    private HudCoins_CS _hudCoins;

    [SerializeField]
    private CountDown_CS _countDown;

    [SerializeField]
    private HUD_KamikazeIndicator_CS _kamikazeIndicator;

    [SerializeField]
    private TextMeshProUGUI _timer;

    private RectTransform _progressBarRT;
    private RectTransform _powerUpDashRT;
    private RectTransform _dashBoardRT;
    private RectTransform _timerRT;

    #endregion

    private int _trackID;

    private float _elapsedTime;

    #region PUBLIC METHODS

    public override void InitOnAwake() {
        base.InitOnAwake();

        G.DataManager.OnCoinsChanged += OnCoinsChanged;

        _trackID = G.DataManager.LastTrackID;

        _rtContainer.anchoredPosition = Vector3.zero;

        _progressBarRT = ( RectTransform )_progressBar.transform;
        _powerUpDashRT = ( RectTransform )_powerUpDash.transform;
        _dashBoardRT = ( RectTransform )_dashBoard.transform;
        // The timer text's parent is cached, so the whole timer box moves rather than only the
        // label.
        _timerRT = (RectTransform)_timer.transform.parent;

        _hudCoins.Set();

        // SetTimer runs first after 0.5 seconds, then every DURATION seconds.
        InvokeRepeating( "SetTimer", 0.5f, DURATION );
    }

    public override void ShowPanel( Action func = null ) {
        if ( !IsOpen ) {
            _canvasGroup.ActivateCanvas();
            FocusDefault();

            // Killing running tweens first stops a half-finished hide from fighting the entry
            // animation.
            _progressBarRT.DOKill();
            _powerUpDashRT.DOKill();
            _dashBoardRT.DOKill();
            _timerRT.DOKill();

            _progressBarRT.DOAnchorPosY( 0, _inTime ).SetUpdate( true ).SetEase( Ease.OutBounce ).SetDelay( _inDelay );
            _powerUpDashRT.DOAnchorPosX( 75, _inTime ).SetUpdate( true ).SetEase( Ease.OutBounce ).SetDelay( _inDelay );
            _dashBoardRT.DOAnchorPosY( 0, _inTime ).SetUpdate( true ).SetEase( Ease.OutBounce ).SetDelay( _inDelay );
            _timerRT.DOAnchorPosX( -100f, _inTime ).SetUpdate( true ).SetEase( Ease.OutBounce ).SetDelay( _inDelay );

            // The callback runs at once, not after the elements arrive, unlike in HidePanel.
            func?.Invoke();
        }
    }

    public override void HidePanel( Action func = null ) {
        if ( IsOpen ) {
            LoseFocus();

            _progressBarRT.DOKill();
            _powerUpDashRT.DOKill();
            _dashBoardRT.DOKill();
            _timerRT.DOKill();

            _progressBarRT.DOAnchorPosY( 250, _outTime ).SetUpdate( true ).SetEase( _outEase );
            _dashBoardRT.DOAnchorPosY( -260f, _outTime ).SetUpdate( true ).SetEase( _outEase );
            _timerRT.DOAnchorPosX( 400f, _outTime ).SetUpdate( true ).SetEase( _outEase );
            // All four exits share one duration and no delay, so the callback on this tween fires
            // once every element is off screen. A ShowPanel during the exit kills this tween, so
            // the canvas stays active and func is not called.
            _powerUpDashRT.DOAnchorPosX( -250, _outTime ).SetUpdate( true ).SetEase( _outEase ).OnComplete(
                    () => {
                        _canvasGroup.DeactivateCanvas();
                        func?.Invoke();
                    }
                );
        }
    }

    public void SetPowerups( int springs, int sponges ) {
        _powerUpDash.SetPowerups( springs, sponges );
    }

    public override void OnBackImplementation() {
    }

    public void UpdateCoinsForReward( int coins ) {
        _hudCoins.UpdateCoins( true, coins );
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// The track and value arguments are ignored; HudCoins reads the stored count itself. While the
    /// finish is showing, plain updates are skipped, so the count changes only through
    /// UpdateCoinsForReward.
    /// </summary>
    private void OnCoinsChanged( int track, int value ) {
        if ( !G.GameControl.IsShowingFinish )
            _hudCoins.UpdateCoins();
    }

    private void SetTimer() {
        if ( !G.GameControl.IsGameEnded ) {
            // The scaled seconds since GO are halved back to real seconds, since the race runs at
            // G.TIME_SCALE, and floored. Once the game ends, the last value stays.
            _timer.text = Mathf.Floor( ( Time.time - G.GameControl.StartTime ) / G.TIME_SCALE ).ToTimeString();    
        }
    }

    private void OnDestroy() {
        G.DataManager.OnCoinsChanged -= OnCoinsChanged;
    }

    #endregion

    #region GETTERS

    /// <summary>
    /// These getters hand child HUD components to other code; the panel itself only holds the
    /// references.
    /// </summary>
    public Messages_CS GetMessageController() {
        return _messageController;
    }

    public ProgressBar_CS GetProgressBar() {
        return _progressBar;
    }

    public CountDown_CS GetCountDown() {
        return _countDown;
    }

    public HUD_KamikazeIndicator_CS GetKamikazeIndicator() {
        return _kamikazeIndicator;
    }

    #endregion
}
