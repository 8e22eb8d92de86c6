/*
 * While setWorking(true) has armed it, this keeps the bomb's AudioSource in step with pause:
 * paused at time scale 0 and played again otherwise. Start disables the source when sounds are
 * muted.
 */
using UnityEngine;

public class CarBombSoundDeactivator_CS : MonoBehaviour {
    private AudioSource source;
    private bool working;
	// Use this for initialization
	void Start () {
        working = false;
        source = GetComponent<AudioSource>();

        if (DataInterface_CS.GetBool("Sounds_Mute"))
        {
            source.enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale == 0 && source.isPlaying && working)
        {
            source.Pause();
        }
        if (Time.timeScale != 0 && !source.isPlaying && working)
        {
            source.Play();
        }
	}
    /// <summary>
    /// Until this is called with true, Update leaves the source untouched.
    /// </summary>
    public void setWorking(bool b)
    {
        working = b;
    }
}
