/*
 * When a car wheel leaves the ramp at speed above 15, calls Rumble.
 */
using UnityEngine;

public class Ramp_CS : MonoBehaviour {

	void OnCollisionExit2D (Collision2D col)
	{
		if (col.collider.transform.tag == "CarWheel" && G.GameControl.Car.GetSpeed() > 15)
		{
			G.RewiredManager.Rumble(0.2f, 0.25f, -1);
		}
	}
}
