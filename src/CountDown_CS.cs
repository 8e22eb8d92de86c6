/*
 * Runs a timed 3-2-1-GO countdown on a UI canvas, with particles, rumble, sound and a font-size
 * pulse on each step. The caller passes a callback to CountDown, which runs the Count coroutine.
 * Count invokes the callback at the GO step. Stop cancels a running countdown, and the _isCounting
 * flag shared by both decides whether there is anything to cancel.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections;
using System;

public class CountDown_CS : MonoBehaviour
{
    #region DECLARE

    [ SerializeField ] private TextMeshProUGUI _text;
    [ SerializeField ] private ParticleSystem  _particle_lines;
    [ SerializeField ] private ParticleSystem  _particle_squares;

    private System.Action _onFinish;
    private CanvasGroup   _canvasGroup;
    /// <summary>
    /// Font size read once in Awake; every pulse scales from this base, not from the size left over
    /// by the previous tween.
    /// </summary>
    private float         _textSize;
    private bool          _isCounting;

    #endregion



    #region BASE

    private void Awake()
    {
        _canvasGroup = GetComponent< CanvasGroup >();

        _canvasGroup.DeactivateCanvas();

        _textSize = _text.fontSize;
    }

    #endregion



    #region COUNT DOWN
    /// <summary>
    /// Calls Stop first, so a second call restarts the countdown and drops the earlier callback
    /// instead of running two coroutines.
    /// </summary>
    public void CountDown( System.Action onFinish )
    {
        Stop();

        _onFinish = onFinish;

        // Started by name because StopCoroutine("Count") in Stop can only halt a coroutine that
        // was started with its string name.
        StartCoroutine( "Count" );
    }

    private IEnumerator Count()
    {
        _isCounting = true;

        _canvasGroup.alpha = 1;

        _particle_lines.Play();

        // Four steps (3, 2, 1, 0) with 0.7 s real time each, so the whole sequence lasts about 2.8
        // s.
        for ( int c = 3; c >= 0; c-- )
        {
            _particle_squares.Play();

            // Snaps to 1.7× size in 0.05 s, then bounces down to 0.9× over 0.65 s; SetUpdate(true)
            // keeps it running while timeScale is changed.
            DOTween.To( () => _text.fontSize , s => _text.fontSize = s , _textSize * 1.7f , 0.05f ).SetUpdate( true ).OnComplete( () =>
            {
                DOTween.To( () => _text.fontSize , s => _text.fontSize = s , _textSize * 0.9f , 0.65f ).SetUpdate( true ).SetEase( Ease.OutBounce );
            } );

            if ( c == 0 ) // attention c == 0
            {
                _text.text = "GO!!!";

                _particle_lines.Stop();

                G.RewiredManager.Rumble( 0.5f , 0.7f );

                G.SFXManager.CountdownGo();

                if ( _onFinish != null )
                {
                    // The callback fires at the start of GO, and the canvas stays visible for one
                    // more 0.7 s wait before it is hidden.
                    _onFinish();
                }

            }
            else
            {
                G.RewiredManager.Rumble( 0.3f , 0.2f );

                G.SFXManager.Countdown();

                _text.text = c.ToString();
            }

            yield return new WaitForSecondsRealtime( 0.7f );
        }

        _particle_lines.Stop();

        _canvasGroup.DeactivateCanvas();

        _isCounting = false;
    }
    #endregion



    #region STOP
    public void Stop()
    {
        if ( _isCounting )
        {
            StopCoroutine( "Count" );

            _isCounting = false;

            _particle_lines.Stop();
            _particle_lines.Clear();

            _particle_squares.Stop();
            _particle_squares.Clear();

            _canvasGroup.DeactivateCanvas();

            // Dropping the callback means a cancelled countdown never reports that it finished.
            _onFinish = null;
        }
    }
    #endregion
}
