/*
 * When the car or a wheel enters this trigger, the optional effect is moved to the car's x,
 * keeping its own y and z, and its ParticleSystem plays if it has one. Game control is then told
 * to destroy the car as if by a bomb.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathTrigger_CS : MonoBehaviour
{

	public Transform effect;

	void Start()
	{

	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Car" || other.tag == "CarWheel")
		{
			if (null != effect)
			{
				float px = other.transform.position.x;
				effect.position = new Vector3(px, effect.position.y, effect.position.z);

				ParticleSystem psEffect = effect.GetComponent<ParticleSystem>();
				if (null != psEffect)
				{
					psEffect.Play();
				}

			}

			// Runs for each car or wheel collider that enters, even when no effect is set.
			G.GameControl.DestroyFromBomb();

		}
	}
}
