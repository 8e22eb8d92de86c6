using UnityEngine;

public class SandStormMovements_CS : MonoBehaviour {

	public float speed;
	private Rigidbody2D myRigidbody2D;

	// Use this for initialization
	void Start () {
		myRigidbody2D = this.gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// Velocity is overwritten every frame, so forces and collisions cannot bend the storm's
		// path; the sign of speed sets its direction along x.
		myRigidbody2D.velocity = new Vector2(speed,0);
	}
}
