using UnityEngine;

public class DiscountReposition_CS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// With ads blocked, the element is centred horizontally and its height is kept.
		if(DataInterface_CS.GetBool("blockAds"))
        {
            transform.localPosition = new Vector2(0, transform.localPosition.y);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
