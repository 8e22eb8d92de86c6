/*
 * Stops the attached particle system and its children effectDuration seconds after each enable,
 * and disables any CFX3_Demo_Translate on the same object at that moment.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	private float d;

	void OnEnable ()
	{
		d = effectDuration;
	}

	void Update ()
	{
		// Once d reaches zero this check fails, so the stop runs once per enable.
		if (d > 0) {
			d -= Time.deltaTime;
			if (d <= 0) {
				this.GetComponent<ParticleSystem> ().Stop (true);
				CFX3_Demo_Translate comp = gameObject.GetComponent<CFX3_Demo_Translate> ();
				if (comp != null) {
					comp.enabled = false;
				}
			}
		}

	}
}
