/*
 * Plays a clip when this object hits a TerrainSegment, unless sounds are muted. Because the sound
 * flag is static, one play blocks every GearSounds instance for 0.4 s.
 */
using UnityEngine;

public class GearSounds : MonoBehaviour {
    public float timeout;
    AudioSource source;
    static bool sound;

	// Use this for initialization
	void Start ()
    {
        timeout = 0;
        // Each instance's Start sets the shared flag back to true.
        sound = true;
        source = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.gameObject.tag == "TerrainSegment")
        {
            if(sound && !DataInterface_CS.GetBool("Sounds_Mute"))
            {
                source.Play();
                sound = false;
                Invoke("resetSound", 0.4f);
            }
        }
    }

    public void resetSound()
    {
        sound = true;
    }
}
