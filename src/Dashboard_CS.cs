/*
 * Drives the car dashboard. Each frame it moves a fuel needle, blinks a low-fuel LED and fills a
 * stepped RPM gauge. On a separate 0.3 s timer it writes speed as three digit texts. Update skips
 * the needle and gauge while there is no car, the game is paused or the player is not playing; the
 * speed timer has no such gate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class Dashboard_CS : MonoBehaviour
{
    #region DECLARE

    /// <summary>
    /// Needle angle in degrees at empty fuel; full fuel maps to 0.
    /// </summary>
    private const float MAX_INDICATOR            = 186f;
    private const float MAX_FUEL                 = 30f;
    private const float SMOOTH_MAX_SPEED         = 60f;
    private const float SMOOTH_TIME              = 0.7f;

    [ SerializeField ] private RectTransform _fuelIndicator;
    [ SerializeField ] private Image _fuelLed;
    [ SerializeField ] private Image _RPMIndicator;

    [ SerializeField , Header("Speed")] private Text _unit;
    [ SerializeField ] private Text _dec;
    [ SerializeField ] private Text _cent;

    private float _coefficent;
    private float _v;
    private float _lastRPM;
    private bool _isBlinking;
    private CarControl _carControl;
    #endregion



    #region BASE
    private void Awake()
    {
        _fuelIndicator.rotation = Quaternion.Euler( new Vector3( 0 , 0, MAX_INDICATOR ) );

        // 186 / 30 = 6.2 degrees per unit of fuel.
        _coefficent = MAX_INDICATOR / MAX_FUEL;

        _carControl = FindObjectOfType< CarControl >();

        // Speed digits refresh every 0.3 s after a 0.2 s delay rather than every frame.
        InvokeRepeating( "SetSpeed" , 0.2f , 0.3f );
    }

    private void Update()
    {
        if ( G.GameControl.Car == null )
        {
            return;
        }

        if( G.GameControl.IsPaused || !G.Player.isPlaying)
        {
            return;
        }

        SetFuel();
        SetRPM();
    }
    #endregion

    #region SET
    private void SetFuel()
    {
        // Below a quarter tank (7.5 units) the LED blinks; _isBlinking makes the start and stop
        // sounds play once per crossing, not every frame.
        if ( G.GameControl.Fuel < ( MAX_FUEL * 0.25f ) )
        {
            if ( !_isBlinking )
            {
                _isBlinking = true;

                G.SFXManager.GasolineDangerStart();

                // Kills any running colour tween before restarting, so loops never stack.
                _fuelLed.DOKill();
                _fuelLed.color = Color.white;

                _fuelLed.DOColor(Color.red, 1f)
                        .SetEase( Ease.InOutFlash )
                        .SetLoops( -1,LoopType.Restart )
                        .OnStepComplete( () =>
                        {
                            if (!G.GameControl.IsGameEnded)
                            {
                                // Each completed flash loop rumbles, except once the game has
                                // ended.
                                G.RewiredManager.Rumble(0.4f, 0.1f, 0);
                            }
                        } );
            }
        }
        else
        {
            if ( _isBlinking )
            {
                _isBlinking = false;

                G.SFXManager.GasolineDangerStop();

                _fuelLed.DOKill();
                _fuelLed.color = Color.white;
            }
        }

        //------------------------------------------

        float euler = Mathf.SmoothDamp
        (
                _fuelIndicator.localEulerAngles.z,
                ( MAX_FUEL - G.GameControl.Fuel ) * _coefficent,
                ref _v,
                SMOOTH_TIME,
                SMOOTH_MAX_SPEED
         );

        // Target is (30 − fuel) × 6.2, e.g. fuel 15 → 93°; SmoothDamp eases toward it at up to
        // 60°/s, carrying its velocity across frames in _v.
        _fuelIndicator.eulerAngles = new Vector3( 0 , 0 , euler );
    }

    private void SetRPM()
    {
        float partition = 0.125f;

        float value = Mathf.Clamp( RewiredManager_CS.Instance.player.GetAxis( "Move" ) , -1 , 1 );

        // Input that opposes current velocity (braking or reversing) counts as zero throttle.
        if (value > 0 && _carControl.GetVelocity() < 0
            || value < 0 && _carControl.GetVelocity() > 0)
        {
            value = 0;
        }

        if (!G.Player.isPlaying)
        {
            value = 0;
        }

        value = Mathf.Abs( value );

        // The gauge rises faster (deltaTime×2) than it falls (deltaTime×0.8).
        value = Mathf.Lerp( _lastRPM , value , ( value > _lastRPM ? Time.deltaTime * 2 : Time.deltaTime * 0.8f ) );

        // Rounds up to eighths, e.g. 0.3 / 0.125 = 2.4 → 3 → 0.375; any non-zero value lights at
        // least one step.
        _RPMIndicator.fillAmount = ( Mathf.CeilToInt( value / partition ) * partition );

        // The unquantised value is stored so the smoothing is not thrown off by the rounding.
        _lastRPM = value;
    }

    private void SetSpeed()
    {
        float value = 0f;
        if (!G.GameControl.IsGameEnded)
        {
            value = _carControl.GetVelocity() * 6f;
        }
        

        // Velocity ×6, rounded up and clamped to 0–999, then zero-padded, e.g. 12.3 → 73.8 → 74 →
        // "074"; after the game ends it shows 000.
        char[] digits = Mathf.Clamp( Mathf.CeilToInt( Mathf.Abs( value ) ) , 0 , 999 ).ToString( "000" ).ToCharArray();

        _unit.text = digits[2].ToString();
        _dec.text = digits[1].ToString();
        _cent.text = digits[0].ToString();
    }
    #endregion
}
