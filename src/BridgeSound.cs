/*
 * Passes 2D collisions on this bridge piece to the BridgeVolume_CS on a parent. Contact by a Car-
 * or CarWheel-tagged collider starts the shared bridge sound.
 */
using UnityEngine;

public class BridgeSound : MonoBehaviour {
    private AudioSource source;
    private BridgeVolume_CS bridgeVolume;
    void Start () {
        bridgeVolume = GetComponentInParent<BridgeVolume_CS>();
	}
	
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A car or wheel touching the bridge starts its sound.
        if (collision.collider.gameObject.tag == "Car" || collision.collider.gameObject.tag == "CarWheel") {
            bridgeVolume.StartSound();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // Only a Car-tagged collider leaving asks for a stop; a wheel leaving the bridge leaves
        // the sound running.
        if (collision.collider.gameObject.tag == "Car") {
            bridgeVolume.StopSound();
        }
    }
}
