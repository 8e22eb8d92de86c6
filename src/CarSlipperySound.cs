/*
 * Drives a looping AudioSource's pitch from the parent Vehicle_CS. Every 0.05 s, MyFixedUpdate
 * raises a base pitch if Move() was called since the last tick and lowers it otherwise. It adds an
 * RPM term and smooths the source's pitch toward the sum. The same tick pauses or resumes the
 * sound with the time scale and copies the volume from G.SFXManager.
 */
using UnityEngine;

public class CarSlipperySound : MonoBehaviour
{
    public Vehicle_CS vehicle;
    private float soundpitch = 1f;
    private float soundPitchMax = 1.7f;
    private float pitchVelocity = 0.2f;
    private bool started;
    private AudioSource source;
    private bool move;

    private void Start()
    {
        vehicle = transform.GetComponentInParent<Vehicle_CS>();
        InvokeRepeating("MyFixedUpdate", 0.0f, 0.05f);
        source = GetComponent<AudioSource>();
        source.pitch = 0.95f;
    }

    private void MyFixedUpdate()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        float soundadd = 0;
        if (move)
        {
            // Worked example: rpm 500 adds 0.5. With the base at its 1.7 cap the target is 2.2,
            // which the clamp below cuts to 2.
            soundadd = Mathf.Abs(vehicle.GetRpm() / 1000.0f);
            soundpitch += 0.03f;
            if (soundpitch >= soundPitchMax)
            {
                soundpitch = soundPitchMax;
            }
        }
        else
        {
            soundpitch -= 0.1f;
            // The base pitch never falls below 0.1, so the target stays positive even when idle.
            if (soundpitch <= 0.1f)
            {
                soundpitch = 0.1f;
            }
        }
        {
            // pitchVelocity is passed by ref, so SmoothDamp's velocity carries from one tick to
            // the next. A 0.7 s smoothing time spreads the change over about 14 ticks.
            float newSound = Mathf.SmoothDamp(source.pitch, soundpitch + soundadd, ref pitchVelocity, 0.7f);
            if (newSound > 2)
            {
                newSound = 2;
            }
            source.pitch = newSound;
        }
        if (Time.timeScale == 0 && source.isPlaying)
        {
            source.Pause();
        }
        
        if (gameObject.activeSelf && Time.timeScale != 0 && !source.isPlaying)
        {
            source.Play();
        }

        // Move() has to be called again before the next tick or the pitch starts falling.
        move = false;
        source.volume = G.SFXManager.GetScaledVolume();
    }

    public void Move()
    {
        move = true;
    }
}
