/*
 * Disables this object's AudioSource when sounds are muted. Otherwise it keeps the source paused
 * at time scale 0 and playing whenever time runs, restarting it if it stops.
 */
using UnityEngine;

public class DeactivateAudioSource_CS : MonoBehaviour {
    private AudioSource source;
    // Use this for initialization
    void Start () {
        source = GetComponent<AudioSource>();
        if (DataInterface_CS.GetBool("Sounds_Mute"))
        {
            source.enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale == 0 && source.isPlaying)
        {
            source.Pause();
        }
        // Checking enabled stops a muted, disabled source from being played.
        if (Time.timeScale != 0 && !source.isPlaying && source.enabled)
        {
            source.Play();
        }
	}
}
