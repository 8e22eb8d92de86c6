/*
 * On first contact by the car or a wheel, sends SpongeAdd up the hierarchy, plays the power-up
 * sound, calls Rumble twice and destroys the pickup.
 */
using UnityEngine;

public class SpongeAdd_CS : MonoBehaviour {

	bool _taken;



	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Car" || other.tag == "CarWheel")
		{
			if (!_taken)
			{
				// This is set before Destroy, which waits until the end of the frame, so a second
				// car collider entering in the same frame is ignored.
				_taken = true;
                other.gameObject.SendMessageUpwards("SpongeAdd");
                SFXManager.Instance.PowerupGet();
                G.RewiredManager.Rumble(0.5f, 0.15f, 0);
                G.RewiredManager.Rumble(0.5f, 0.3f, 1);
                Destroy(this.gameObject);
            }
		}
	}

}
