using UnityEngine;

public class NorthPoleCarSkate_CS : MonoBehaviour {

	public Transform wheelBack;
	public Transform wheelFront;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float dist = wheelBack.transform.position.y - wheelFront.transform.position.y;
		float dist2 = wheelBack.transform.position.x - wheelFront.transform.position.x;
		// Angle of the front-to-back wheel vector; level wheels with the back one on the left give
		// 180, which the subtraction below turns into 0.
		float angle = Mathf.Atan2 (dist, dist2) * 180 / Mathf.PI; //Ojo que esta en grados!

		Mathf.Lerp(this.transform.eulerAngles.z, angle, 0.5f);
		this.transform.eulerAngles = new Vector3(0, 0, angle-180);
	}
}
