using UnityEngine;

public class Lava_CS : MonoBehaviour {
    /// <summary>
    /// This is set in Start and never read.
    /// </summary>
    private float elapsedTime;
	// Use this for initialization
	void Start () {
        elapsedTime = 0;
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
