using UnityEngine;

public class PrefabStartModification : MonoBehaviour {

	public float posz;
	// Use this for initialization
	void Start () {
		// Only z is replaced, and only once at Start; x and y keep whatever the scene placed.
		this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, posz);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
