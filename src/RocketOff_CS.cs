using UnityEngine;

public class RocketOff_CS : MonoBehaviour {

	int val;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Any collider staying in the trigger stops the rocket and removes this object, so it acts
	/// once.
	/// </summary>
	void OnTriggerStay2D(){

		GameObject Manager = GameObject.Find("GameControl");

		if( null != Manager)
		{
			Manager.SendMessage("StopRocket");
		}
		Destroy(this.gameObject);
	}
}
