/*
 * Each wheel sets onground from its collision callbacks and counts physics time spent in the air.
 * After more than 0.8 s airborne it keeps the latest velocity, and on the next collision the
 * change in velocity sets a rumble strength, adding a camera shake for hard landings.
 */
using UnityEngine;

//Da attach a tutti i wheels.
/// <summary>
/// Put on every wheel; tracks ground contact and the impact of a landing.
/// </summary>
public class ColliderCheck : MonoBehaviour
{
    public bool onground;
    private Vector2 _lastVelocity;
    private Rigidbody2D _rb;
    private float _timeInAir;
    /// <summary>
    /// Shorter airborne spells produce no landing feedback.
    /// </summary>
    private float _minTimeInAir = 0.8f;
    private CameraFollow2D _cameraFollow;

    private void Awake() {
        _cameraFollow = Camera.main.GetComponent<CameraFollow2D>();
        _rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D()
    {
        onground = true;
        if (_timeInAir > _minTimeInAir) {
            
            // Velocity change scaled down by 30; a change of 15 gives d = 0.5.
            var d = Vector2.Distance(_lastVelocity, _rb.velocity) / 30f;
            
            // f = (125^d − 1) × 0.009, so d = 0.5 gives about 0.092 and a rumble of 0.28, while d
            // = 1 gives 1.116, shaking the camera with a rumble of about 0.74.
            var f = (Mathf.Pow(Mathf.Pow(5,d),3) - 1) * 0.009f;
            
            // f stays below 0.3 while d is under about 0.73, a speed change of roughly 22.
            if (f < 0.3f) {
                G.RewiredManager.Rumble(f * 3, 0.4f, 1, false);
            }
            else {
                _cameraFollow.Shake();
                G.RewiredManager.Rumble(f / 1.5f, 0.4f, -1, false);
            }
            
        }
        // Cleared on every contact, so short hops never build up to the threshold.
        _timeInAir = 0;
    }

    private void OnCollisionStay2D()
    {
        onground = true;
    }

    private void OnCollisionExit2D()
    {
        // Leaving one contact clears the flag even if another remains, but the Stay callback sets
        // it again on the next physics step.
        onground = false;
    }

    private void FixedUpdate()
    {
        if(!onground) {
            // Inside FixedUpdate, Time.deltaTime is the fixed physics step.
            _timeInAir += Time.deltaTime;
            
            if (_timeInAir > _minTimeInAir) {
                _lastVelocity = _rb.velocity;
                
            }
            
        }
    }
}
