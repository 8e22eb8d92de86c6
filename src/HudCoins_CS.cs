/*
 * Shows the coin count for the track cached by Set, and uses that track's coin sprite for both the
 * icon and the particles. UpdateCoins either snaps the label to the stored count with a short
 * pulse, or counts up in six steps over 2.4 seconds while particles play. While the count-up runs,
 * _isAddingCoins blocks snap updates so they cannot overwrite the animated figure. When the
 * count-up ends, the label is set to the stored value.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

public class HudCoins_CS : MonoBehaviour {

    [SerializeField]
    private Image _symbolImage;

    [SerializeField]
    private TextMeshProUGUI _value;

    [SerializeField]
    private ParticleSystem _particles;

    [SerializeField]
    private RectTransform _container;

    private int _coins_HUDValue;
    private bool _isAddingCoins;
    private int _trackID;
    private float _lastScale = 0;

    #region PUBLIC

    public void Set( int coins = -1 ) {
        // The track ID is cached here, and every later read of the coin count uses it.
        _trackID = G.DataManager.LastTrackID;
        _coins_HUDValue = G.DataManager.Coins[_trackID];
        _value.text = _coins_HUDValue.ToString();

        Sprite coinSymbol = G.DataManager.tracksData[ _trackID ].coinSprite;
        _symbolImage.sprite = coinSymbol;

        _particles.textureSheetAnimation.SetSprite( 0, coinSymbol );
    }

    public void UpdateCoins( bool whitAnimation = false, int coinsToAdd = 0 ) {
        if ( whitAnimation ) { 
            // A new reward restarts the count-up from the value on screen rather than stacking a
            // second coroutine.
            StopCoroutine( "AddCoinsAnimation" );
            _isAddingCoins = true;
            StartCoroutine( "AddCoinsAnimation", coinsToAdd );
        }else if ( !_isAddingCoins ) {
            Scale();
            _coins_HUDValue = G.DataManager.Coins[ _trackID ];
            _value.text = _coins_HUDValue.ToString();
        }
    }

    #endregion

    #region PRIVATE

    private IEnumerator AddCoinsAnimation( int coinsToAdd ) {
        int steps = 6;
        _particles.Play();
        // Integer division drops the remainder: 100 coins gives 16 per step, or 96 in all. Below
        // six coins, each step adds 0. The final assignment after the loop corrects the label to
        // the stored value.
        int stepCoins = coinsToAdd / steps;

        for ( int i = 0; i < steps; i++ ) {
            Scale();
            _coins_HUDValue += stepCoins;
            _value.text = _coins_HUDValue.ToString();
            yield return new WaitForSeconds( 0.4f );
        }

        _coins_HUDValue = G.DataManager.Coins[ _trackID ];
        _value.text = _coins_HUDValue.ToString();
        _isAddingCoins = false;
        _particles.Stop();        
    }

    private void Scale() {
        // Pulses are limited to one per 0.2 seconds. The two yoyo loops grow the container to 1.05
        // and back over 0.4 seconds.
        if ( Time.time - _lastScale > 0.2f ) {
            _lastScale = Time.time;
            _container.DOKill();
            _container.localScale = Vector3.one;
            _container.DOScale( Vector3.one * 1.05f, 0.2f ).SetLoops( 2, LoopType.Yoyo );
        }        
    }

    #endregion
}
