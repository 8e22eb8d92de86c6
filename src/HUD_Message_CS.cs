/*
 * Runs one HUD message that slides in from the right, shows its text and, after REST_TIME seconds
 * with no new text, plays particles, slides out and destroys itself. Its vertical slot comes from
 * Index, and MoveY animates it there. The removal timer is restarted by each SetString call.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class HUD_Message_CS : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI _value;

    public int Index { get; private set; }

    public float Y_Pos { get; private set; }

    public bool IsActive { get; private set; } = true;

    private HUD_MESSAGE_TYPE _type;

    private RectTransform _rt;

    private float _restTime;

    private Tweener _yTweener;

    private const float REST_TIME = 4;

    public void Init( int index ) {
        _rt = GetComponent<RectTransform>();
        // The tween reads its start value when it first runs, so the x of 600 set below is where
        // the slide-in begins.
        _rt.DOAnchorPosX( 0, 1 ).SetEase( Ease.OutBounce );
        SetIndex( index );
        _rt.anchoredPosition = new Vector2( 600, Y_Pos );        
    }

    public void SetIndex( int index ) {
        Index = index;
        // Each slot is 130 units lower: index 2 gives -260. Only MoveY moves the message there.
        Y_Pos = -(Index * 130);
    }

    public void MoveY() {
        if ( _yTweener != null )
            _yTweener.Kill();

        _yTweener = _rt.DOAnchorPosY( Y_Pos, 1.5f ).SetEase( Ease.OutBounce );
    }

    public void SetString( string s, bool punch = true ) {
        // Any new text puts off the exit by another four seconds. If SetString is never called,
        // the timer starts at 0 and the exit begins on the first frame.
        _restTime = REST_TIME;
        _value.text = s;

        if ( punch ) {
            _value.transform.DOKill();
            // The scale is reset before punching, so a punch cut short never leaves the text
            // enlarged.
            _value.transform.localScale = Vector3.one;
            _value.transform.DOPunchScale( Vector3.one * 0.3f, 1.2f, 7, 1 );
        }
    }

    private void Update() {
        _restTime -= Time.deltaTime;
        // IsActive turns false here, so the exit sequence starts only once while _restTime keeps
        // counting down.
        if ( _restTime < 0 && IsActive ) { 
            IsActive = false;
            GetComponentInParent<Messages_CS>().PlayParticles( _rt.GetChild( 0 ).position );

            _rt.DOKill();

            _rt.GetChild( 0 ).DOPunchScale( Vector3.one * 0.5f, 0.8f, 15, 1 ).OnComplete(
                () => _rt.DOAnchorPosX( 600f, 0.6f ).SetDelay( 0.3f ).SetEase( Ease.InBack ).OnComplete(
                    () => Destroy( gameObject )
                )
            );           
        }
    }
}
