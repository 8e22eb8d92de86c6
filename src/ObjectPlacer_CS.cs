using UnityEngine;

public class ObjectPlacer_CS : MonoBehaviour {

	public Transform anObject;
	public bool intervalActive;
	public float interval;
	public float intervalRnd;
	public bool probabilityActive;
	public float probability;
	private bool done;

	// Use this for initialization
	void Start () {
		// done keeps the body from running twice; it only sets the flag.
		if (!done) 
		{
			done = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
