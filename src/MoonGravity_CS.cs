/*
 * One second after start, finds the vehicle, raises its maxYSpeed to 40 and lowers gravity on its
 * rigidbodies.
 */
using UnityEngine;

public class MoonGravity_CS : MonoBehaviour {
    GameObject gameCar;
	// Use this for initialization
	void Start () {
        gameCar = GameObject.FindGameObjectWithTag("Car");
        Invoke("ModGravity", 1);
	}

    void ModGravity()
    {
        // The Car-tag lookup from Start is replaced here by a Vehicle_CS search.
        gameCar = FindObjectOfType<Vehicle_CS>().gameObject;

        gameCar.GetComponent<Vehicle_CS>().maxYSpeed = 40;
        gameCar.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        // GetComponentsInChildren includes the root's own Rigidbody2D, so the root ends at 0.6 as
        // well.
        Rigidbody2D[] all = gameCar.GetComponentsInChildren<Rigidbody2D>();
        foreach(Rigidbody2D e in all)
        {
            e.gravityScale = 0.6f;
        }
    }
}
