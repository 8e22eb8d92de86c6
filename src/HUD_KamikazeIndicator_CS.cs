/*
 * Shows a skull over the car that fills up over time, then either hides it or plays a final
 * kamikaze burst. The car's skull target is projected from the main camera through viewport or
 * screen space into the UI camera's world. While shown, FixedUpdate eases the indicator toward
 * that projected point. Once Kamikaze runs, the _kamikaze flag blocks any further ShowSkull or
 * HideSkull, so the final animation is not interrupted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HUD_KamikazeIndicator_CS : MonoBehaviour
{
    #region DECLARE
    [ SerializeField ] private Image _skullFill;
    [ SerializeField ] private ParticleSystem _smoke;
    [ SerializeField ] private ParticleSystem _smallSkulls;

    private Animator[]    _animators;
    private CanvasGroup   _canvasGroup;
    private Transform     _skullParent;
    public bool IsShowing { get; private set; }
    private bool          _kamikaze;
    private float         _fullFillTime;

    private Camera        _mainCamera;
    private Camera        _uiCamera;
    #endregion

    #region BASE
    private void Awake()
    {
        _mainCamera = Camera.main;
        // The UI camera is looked up under the main camera's first child, so this depends on that
        // hierarchy.
        _uiCamera = _mainCamera.transform.GetChild(0).GetComponentInChildren<Camera>();

        _canvasGroup = GetComponent< CanvasGroup >();

        _animators = GetComponentsInChildren< Animator >();

        _skullParent = _skullFill.transform.parent;
    }
    #endregion

    #region SHOW / HIDE
    public void ShowSkull( float fullFillTime )
    {
        // Repeated calls while already shown do nothing, so the fill tween is not restarted
        // mid-way.
        if ( !IsShowing && !_kamikaze )
        {
            IsShowing = true;

            _canvasGroup.ActivateCanvas( 1 );

            foreach ( var animator in _animators )
            {
                animator.enabled = true;
            }

            // Places the indicator at once on show; FollowCar only eases it afterwards.
            Vector3 screenPos = _mainCamera.WorldToViewportPoint( G.GameControl.Car.GetSkullTarget().position );

            Vector3 uiPos = _uiCamera.ViewportToWorldPoint( screenPos );

            transform.position = uiPos;

            // The fill takes twice the given time, e.g. 2 s → 4 s from empty to full.
            _fullFillTime = fullFillTime * 2f;

            _skullFill.DOKill();

            _skullParent.DOKill();

            _skullParent.localScale = Vector3.one;

            // Pulses between 1× and 1.2× every 0.3 s until killed.
            _skullParent.DOScale( Vector3.one * 1.2f , 0.3f ).SetLoops( -1, LoopType.Yoyo );

            _skullFill.fillAmount = 0f;

            _skullFill.DOFillAmount( 1f , _fullFillTime ).SetEase( Ease.Linear );
        }
    }

    public void HideSkull()
    {
        if ( IsShowing && !_kamikaze )
        {
            _canvasGroup.DeactivateCanvas();

            foreach ( var animator in _animators )
            {
                animator.enabled = false;
            }

            IsShowing = false;

            _skullFill.DOKill();

            _skullParent.DOKill();

            // Smoke marks the skull disappearing.
            _smoke.Play();
        }
    }
    #endregion

    #region KAMIKAZE
    public void Kamikaze()
    {
        _kamikaze = true;

        _skullParent.DOKill();

        // Resets the pulse to 1× over 0.1 s; the next tween waits that 0.1 s before bouncing to
        // 1.3×, then fades the whole canvas out.
        _skullParent.DOScale( Vector3.one , 0.1f );

        _skullParent.DOScale( Vector3.one * 1.3f , 0.7f ).SetEase( Ease.OutBounce ).SetDelay( 0.1f ).OnComplete( () =>
        {
            _canvasGroup.DOFade( 0f , 0.2f );
        } );

        _smoke.Play();

        _smallSkulls.Play();
    }
    #endregion

    #region FOLLOW
    private void FixedUpdate()
    {
        FollowCar();
    }

    private void FollowCar()
    {
        if ( IsShowing && !G.GameControl.IsGameEnded)
        {
            Vector3 screenPoint = _mainCamera.WorldToScreenPoint( G.GameControl.Car.GetSkullTarget().position , Camera.MonoOrStereoscopicEye.Mono );

            Vector3 uiPos = _uiCamera.ScreenToWorldPoint( screenPoint , Camera.MonoOrStereoscopicEye.Mono );

            // A fixed per-step lerp factor makes the skull trail the car instead of snapping to
            // it.
            transform.position = Vector3.Lerp( transform.position , uiPos , Time.deltaTime * 1f );
        }
    }
    #endregion
}
