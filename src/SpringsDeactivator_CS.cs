using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class SpringsDeactivator_CS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
