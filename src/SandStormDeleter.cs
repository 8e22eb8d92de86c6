using UnityEngine;

public class SandStormDeleter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
  /// <summary>
  /// Destroys any object tagged "SandStorm" that enters this trigger; everything else passes
  /// through untouched.
  /// </summary>
  void OnTriggerEnter2D(Collider2D other) {
    if (other.tag == "SandStorm") {
        Destroy(other.gameObject);
    }
  }
}
