using UnityEngine;

public class SandStormSpawner_CS : MonoBehaviour {

	public GameObject sandstorm;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
  
	void OnTriggerEnter2D(Collider2D other) {
    if (other.tag == "Car") {
			// The collider is turned off first so a second car contact cannot spawn another storm.
			GetComponent<BoxCollider2D>().enabled = false;
			// The storm appears 300 units right of and 10 units above the spawner, e.g. a spawner
			// at (50, 2) gives (350, 12).
			Instantiate (sandstorm, new Vector2(this.transform.position.x + 300f, this.transform.position.y + 10f), Quaternion.identity);
    }
  }
}
