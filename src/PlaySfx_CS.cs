using UnityEngine;

public class PlaySfx_CS : MonoBehaviour {

	AudioSource audioSource;
	bool playOnPause;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Unless playOnPause is set, playback follows Time.timeScale: paused at 0 and resumed
		// once time runs; a clip that has ended stays stopped.
		if (!playOnPause) {
			if (Time.timeScale == 0) {
				if (audioSource.isPlaying)
					audioSource.Pause();
			} else
			if (!audioSource.isPlaying)
				audioSource.UnPause();
		}
	}

	/// <summary>
	/// Plays the clip once and destroys this object 0.5 seconds after the clip's length.
	/// </summary>
	public void PlaySfx(AudioSource recAudioSource, AudioClip recClip, float recVolume, bool recPlayOnPause) {
		playOnPause = recPlayOnPause;
		audioSource = recAudioSource;
		audioSource.clip = recClip;
		audioSource.volume = recVolume;
		audioSource.loop = false;
		audioSource.Play ();
		Invoke ("PlayEnd", recClip.length + 0.5f);
	}

	void PlayEnd() {
        audioSource.Stop();
        Destroy (this.gameObject);
	}

}
