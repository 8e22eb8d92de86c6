using UnityEngine;

public class CarContainer_CS : MonoBehaviour {
    /// <summary>
    /// Holds car transforms set in the inspector.
    /// </summary>
    public Transform[] cars;
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {

    }
}
