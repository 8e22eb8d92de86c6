using UnityEngine;

public class BridgeSound : MonoBehaviour {
    private AudioSource source;
    private BridgeVolume_CS bridgeVolume;
    void Start () {
	}
	
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A collision with a car or wheel tag is detected, but no action is taken yet.
        if (collision.collider.gameObject.tag == "Car" || collision.collider.gameObject.tag == "CarWheel") {
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // Only the car tag is checked on exit, not the wheel tag.
        if (collision.collider.gameObject.tag == "Car") {
        }
    }
}
