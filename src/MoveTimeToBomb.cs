using UnityEngine;

public class MoveTimeToBomb : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Removes itself after 0.3 s.
        Invoke("arrived", 0.3f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void arrived()
    {
        Destroy(gameObject);
    }
}
