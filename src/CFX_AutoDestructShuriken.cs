/*
 * Every half second after each enable, checks whether the particle system and all its children
 * have finished, then deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable ()
	{
		StartCoroutine ("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem> ();

		while (ps != null) {
			yield return new WaitForSeconds (0.5f);
			if (!ps.IsAlive (true)) {
				if (OnlyDeactivate) {
					gameObject.SetActive (false);
				} else {
					Destroy (gameObject);
				}
				// Leaving the loop ends the coroutine, so it acts on the object only once.
				break;
			}
		}
	}
}
