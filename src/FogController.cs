/*
 * Scatters pooled fog particle systems on the ground near the camera. Update casts a ray straight
 * down from a random x around the camera. While fewer than _maxActiveParticles are active, it
 * places a fog system at the hit, reusing one from _deactivatedParticles or instantiating a new
 * child. Active systems are tracked by instance id so DisableParticle can move them back to the
 * pool. OnFogBecameInvisible_C drives that return for a fog object carrying it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class FogController : MonoBehaviour
{
	#region Singleton
	public static FogController Instance { get; private set; }
	private void Awake()
	{
		Instance = this;
		_camera = Camera.main.transform;
	}
	#endregion

	[SerializeField] private int _maxActiveParticles;
	[SerializeField] private ParticleSystem _fog;
	[SerializeField] private LayerMask _mask;
	private RaycastHit2D[] _hits = new RaycastHit2D[1];
	private List<ParticleSystem> _deactivatedParticles = new List<ParticleSystem>();
	private Dictionary<int, ParticleSystem> _activeParticles = new Dictionary<int, ParticleSystem>();

	private SpriteShapeController[] _spriteShapes;
	private float _delta;

	private Transform _camera;

	private long count;

	private void Update()
	{
		count++;
		// Skips every tenth frame, so casts happen on the other nine.
		if (count % 10 == 0) return;
		if (_camera == null) return;
		// The ray starts at height 80, anywhere from 80 units behind to 150 ahead of the camera,
		// and reaches 100 units down.
		if (Physics2D.RaycastNonAlloc(new Vector2(_camera.position.x + Random.Range(-80f, 150f), 80f), -Vector2.up, _hits, 100f, _mask) > 0)
		{
			if (_activeParticles.Count < _maxActiveParticles)
			{
				if (_deactivatedParticles.Count > 0) ActivateParticle(_hits[0].point + Vector2.one * .2f);
				else
				{
					ParticleSystem p = Instantiate(_fog, transform);
					_activeParticles.Add(p.GetInstanceID(), p);
					p.transform.position = _hits[0].point;
					p.gameObject.SetActive(true);
					p.Play();
				}
			}
		}
	}

	public void DisableParticle(ParticleSystem p)
	{
		p.Stop();
		p.gameObject.SetActive(false);
		// Only systems still in the active table go back to the pool, so disabling the same one
		// twice never adds a duplicate.
		if (_activeParticles.ContainsKey(p.GetInstanceID()))
		{
			_activeParticles.Remove(p.GetInstanceID());
			_deactivatedParticles.Add(p);
		}
	}

	public void ActivateParticle(Vector3 position)
	{
		if (_deactivatedParticles.Count > 0 && _activeParticles.Count < _maxActiveParticles)
		{
			_activeParticles.Add(_deactivatedParticles[0].GetInstanceID(), _deactivatedParticles[0]);
			_deactivatedParticles[0].transform.position = position;
			_deactivatedParticles[0].gameObject.SetActive(true);
			_deactivatedParticles[0].Play();
			_deactivatedParticles.Remove(_deactivatedParticles[0]);
		}
	}
}

public class OnFogBecameInvisible_C : MonoBehaviour
{
	private ParticleSystem _particleSystem;
	private Renderer _renderer;
	private void Awake()
	{
		_renderer = GetComponent<Renderer>();
		_particleSystem = GetComponent<ParticleSystem>();
	}
	/// <summary>
	/// Each enable starts from a cleared, emitting system that gets at most 5 seconds before
	/// emission is switched off.
	/// </summary>
	private void OnEnable()
	{
		_particleSystem.Clear();
		ParticleSystem.EmissionModule e = _particleSystem.emission;
		e.enabled = true;
		CancelInvoke("Disable");
		CancelInvoke("OnBecameInvisible");
		Invoke("OnBecameInvisible", 5f);
	}
	private void OnBecameInvisible()
	{
		ParticleSystem.EmissionModule e = _particleSystem.emission;
		e.enabled = false;
		CancelInvoke("OnBecameInvisible");
		CancelInvoke("Disable");
		// Pool return happens 5 seconds after emission stops, so a puff that never leaves view is
		// returned about 10 seconds after it was enabled.
		Invoke("Disable", 5f);
	}
	private void Disable() => FogController.Instance.DisableParticle(_particleSystem);
}
