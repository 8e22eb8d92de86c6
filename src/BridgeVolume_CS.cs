/*
 * Plays and stops one bridge AudioSource on request from BridgeSound children. A stop waits half a
 * second before it takes effect. When sounds are not muted, MyFixedUpdate runs on a timer to move
 * a target volume, and it pauses the source whenever the game's time scale is zero.
 */
using UnityEngine;

public class BridgeVolume_CS : MonoBehaviour
{
    private float soundVolume = 1f;
    private float soundVolumeMax = 1.7f;
    private Vehicle_CS vehicle;
    private float volumeVelocity = 0.2f;
    private bool started;
    private AudioSource source;
    private bool move;
    private bool mute;
    // Use this for initialization
    private void Start()
    {
        mute = DataInterface_CS.GetBool("Sounds_Mute");
        vehicle = FindObjectOfType<Vehicle_CS>();
        if (!mute)
        {
            // A 0.05 s repeat gives 20 ticks a second; a muted scene never schedules the ticks at
            // all.
            InvokeRepeating("MyFixedUpdate", 0.0f, 0.05f);
        }
        source = GetComponent<AudioSource>();
    }

    public void StartSound()
    {
        if (!source.isPlaying)
        {
            // While the game is paused (time scale 0) a collision does not start playback.
            if(Time.timeScale != 0)
            {
                source.Play();
                // A pending delayed stop is cancelled only on this not-yet-playing path.
                if (IsInvoking("StopSoundDelayed"))
                {
                    CancelInvoke("StopSoundDelayed");
                }
            }
        }
    }

    public void StopSound()
    {
        // The IsInvoking check keeps at most one delayed stop queued, so repeated exits do not
        // stack extra stops.
        if (source.isPlaying && !IsInvoking("StopSoundDelayed"))
        {
            Invoke("StopSoundDelayed", 0.5f);
        }
    }

    private void StopSoundDelayed()
    {
        source.Stop();
    }

    private void MyFixedUpdate()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        if (!mute)
        {
            float soundadd = 0;
            if (move)
            {
                // Worked example: rpm 1500 adds 0.5. The base target climbs 0.03 per tick, so from
                // 1 it reaches the 1.7 cap after 24 ticks, about 1.2 s.
                soundadd = Mathf.Abs(vehicle.GetRpm() / 3000.0f);
                soundVolume += 0.03f;
                if (soundVolume >= soundVolumeMax)
                {
                    soundVolume = soundVolumeMax;
                }
            }
            else
            {
                // When not moving, the target drops 0.1 per tick to a floor of 0.05, so the source
                // is never targeted at silence.
                soundVolume -= 0.1f;
                if (soundVolume <= 0.05f)
                {
                    soundVolume = 0.05f;
                }
            }
            // started is never set, so the volume is not smoothed here.
            if (started)
            {
                // The volume is smoothed from its own value, clamped to at most 1.
                float newSound = Mathf.SmoothDamp(source.volume, soundVolume + soundadd, ref volumeVelocity, 0.7f);
                if (newSound > 1)
                {
                    newSound = 1;
                }
                source.volume = newSound;
            }
        }
        // move is cleared every tick, so it must be set again before each tick to keep the target
        // rising.
        move = false;
        if (Time.timeScale == 0)//CUANDO SE PAUSA ------------>OJO
        {
            // Nothing in this method resumes the source; playback comes back only through
            // StartSound.
            source.Pause();
        }
    }
}
