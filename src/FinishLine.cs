/*
 * On the first Car-tagged object entering the trigger, plays the fanfare, marks the car finished,
 * stops its bomb, stops the camera following, ends the game through G.GameControl and shows the
 * fireworks.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

    private bool started = false;
    private GameObject car;

    public GameObject fireworks;
    
    // Use this for initialization
    void Start () {
        started = false;
    }
	
	void OnTriggerEnter2D(Collider2D other)
    {
        // The started flag makes this sequence run once, even if several Car-tagged colliders
        // enter.
        if(other.tag == "Car" && !started)
        {
            started = true;
            SFXManager.Instance.Fanfare();
            G.GameControl.Car.finished();
            G.GameControl.Car.GetComponentInChildren<CarBomb_CS>().stop();
            FindObjectOfType<CameraFollow2D>().StopFollow();
            car = other.gameObject;
            G.GameControl.Finished();
            fireworks.SetActive(true);
        }
    }
}
