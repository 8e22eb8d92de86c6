using UnityEngine;

public class YSetter_CS : MonoBehaviour {

	// Use this for initialization
	public float posY;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// y is forced to posY every frame, pinning the height while x and z move freely.
		this.transform.position = new Vector3(this.transform.position.x, posY, this.transform.position.z);
	}
}
