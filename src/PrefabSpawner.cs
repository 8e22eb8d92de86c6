using UnityEngine;

public class PrefabSpawner : MonoBehaviour {

	public GameObject pref;
	GameObject obj;

	// Use this for initialization
	void Start () {
		// Spawns one copy of pref at this object's position and rotation and parents it here, so
		// moving or destroying the spawner carries the copy with it.
		obj = Instantiate (pref, this.transform.position, this.transform.rotation);
		obj.transform.parent = this.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
