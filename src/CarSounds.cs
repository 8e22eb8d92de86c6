/*
 * A repeating 0.05 s timer, rather than the frame loop, drives the engine AudioSource's pitch and
 * volume. Move sets a flag that each tick consumes, so the car only counts as moving while
 * something keeps calling Move. While moving, the target pitch climbs 0.03 per tick up to 1.7,
 * plus an RPM-based extra. While slippery and on the ground, a child CarSlipperySound is switched
 * on. Volume fades toward the SFX manager's scaled volume.
 */
using UnityEngine;

public class CarSounds : MonoBehaviour
{

	public Vehicle_CS vehicle;

	/// <summary>
	/// Base target pitch, kept between 1 and soundPitchMax.
	/// </summary>
	private float soundpitch = 1f;
	private float soundPitchMax = 1.7f;
	private float soundPitchMaxSleigh = 1.2f;
	/// <summary>
	/// SmoothDamp's velocity state, carried between ticks by ref.
	/// </summary>
	private float pitchVelocity = 0.2f;

	private bool started;
	private AudioSource _source;

	private bool move;

	private bool mute;

	private bool _slippery;

	void Start()
	{
		_slippery = false;
		vehicle  = transform.parent.GetComponent<Vehicle_CS>();
		// After 0.1 s, Started enables pitch smoothing and starts playback.
		Invoke("Started",0.1f);
		InvokeRepeating("MyFixedUpdate", 0.0f, 0.05f);
		_source = GetComponent<AudioSource>();
		_slipperySound = GetComponentInChildren<CarSlipperySound>();
		// Start expects a CarSlipperySound among its children and keeps it off until slippery
		// ground is reached.
		_slipperySound.gameObject.SetActive(false);
		_source.volume = 0f;
		// Starts silent so the volume fades in over the first ticks.
		_source.pitch = 0.85f;
	}

	private CarSlipperySound _slipperySound;

	void MyFixedUpdate()
	{
		// While paused, the else branch forces the volume to 0.
		if (Time.timeScale != 0){

			if(G.GameControl.IsGameEnded ){
				return;
			}

			if (_source == null)
			{
				_source = GetComponent<AudioSource>();
			}
			var extraPitch = 0f;
			if (move)
			{
				// RPM adds on top of the base target, e.g. 3000 RPM adds 1.5.
				extraPitch = Mathf.Abs(vehicle.GetRpm() / 2000f);
				// The slippery sound is toggled only when its state must change, so it is not
				// reactivated every tick.
				if(_slippery && vehicle.IsOnGround() && !_slipperySound.gameObject.activeInHierarchy){
					_slipperySound.gameObject.SetActive(true);
				}
				else if(!(_slippery && vehicle.IsOnGround()) && _slipperySound.gameObject.activeInHierarchy) {
					_slipperySound.gameObject.SetActive(false);
				}
				soundpitch += 0.03f;
				// Rising from 1 to the 1.7 cap takes about 24 ticks, roughly 1.2 s.
				if (soundpitch >= soundPitchMax) {
					soundpitch = soundPitchMax;
				}
			}
			else
			{
				// Falls faster than it rises: from 1.7 back to 1 in 7 ticks.
				soundpitch -= 0.1f;
				if (soundpitch <= 1) {
					soundpitch = 1f;
				}
			}



			if (started) {
				// Eases the audible pitch toward the target over about 0.7 s and caps it at 3.
				var pitch = Mathf.SmoothDamp(_source.pitch, soundpitch + extraPitch, ref pitchVelocity, 0.7f);
				if(pitch > 3){ pitch = 3; }
				_source.pitch = pitch;
			}

            // Steps up by a third of Time.deltaTime, only when the step would not overshoot the
            // target volume.
            if (_source.volume + Time.deltaTime / 3 < (1f * G.SFXManager.GetScaledVolume())) {
				_source.volume += Time.deltaTime / 3;
			}
			// Steps down when the target has been lowered, for example after a volume setting
			// change.
			if (_source.volume > (1f * G.SFXManager.GetScaledVolume()))
			{
				_source.volume -= Time.deltaTime / 3;
			}

			if (Time.timeScale == 0 && _source.isPlaying) {
				_source.Pause();
			}

			if (Time.timeScale != 0 && !_source.isPlaying) {
				_source.Play();
			}

			// Consumes the flag, so the next tick counts as idle unless Move is called again.
			move = false;
		}
		else {
			_source.volume = 0f;
		}
	}


	/// <summary>
	/// Must be called at least once per 0.05 s tick to keep the engine pitch rising; it is
	/// forwarded to the slippery sound when present.
	/// </summary>
	public void Move()
	{
		move = true;
		if (_slipperySound)
		{
			_slipperySound.Move();
		}
	}

	void Started()
	{
		started = true;
		_source.Play();
	}

	public void startSlippery()
	{
		_slippery = true;
	}
	public void stopSlippery()
	{
		_slippery = false;
	}
}
