/*
 * Replays the particle system after random gaps: 0.5–3 s after enable, then 2–4 s after each stop.
 */
using UnityEngine;

public class ParticlesRandomLoop_CS : MonoBehaviour {
	ParticleSystem ps;
	// Use this for initialization
	void OnEnable () 
	{
		if(ps == null)
			ps = GetComponent<ParticleSystem>();
		Invoke("StartParticles", Random.Range(0.5f, 3f));
	}
	
	void OnParticleSystemStopped()
	{
		Invoke("StartParticles", Random.Range(2f, 4f));
	}

	void StartParticles()
	{
		ps.Play();
	}

}
