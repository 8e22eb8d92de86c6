/*
 * Keeps two rain emitters leapfrogging alongside the car. Awake places one at the start marker and
 * one _width further on, each _height above the raycast ground hit. Update takes any emitter that
 * falls more than _width + 5 behind or ahead of the car and moves it two widths the other way,
 * re-seated above the ground there.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainController_CS : MonoBehaviour
{
	[SerializeField] private ParticleSystem _reference;
	[SerializeField] private float _height = 200f, _width = 300f;
	[SerializeField] private LayerMask _raycastMask;
	[SerializeField] private float _offset;

	private Transform _car;
	private List<ParticleSystem> _particles = new List<ParticleSystem>();
	private RaycastHit2D[] _hits = new RaycastHit2D[1];

	private void Awake()
	{
		Transform startMarker = GameObject.FindGameObjectWithTag("Start").transform;

		_particles.Add(Instantiate(_reference, transform));
		_particles.Add(Instantiate(_reference, transform));

		float startingPoint = startMarker.position.x;

		RaycastHit2D hit = Physics2D.Raycast(new Vector2(startingPoint, 500), Vector2.down, 600, _raycastMask);
		_particles[0].transform.position = new Vector3(startingPoint + _offset, hit.point.y + _height, 0);
		_particles[0].gameObject.SetActive(true);

		hit = Physics2D.Raycast(new Vector2(startingPoint + _width, 500), Vector2.down, 600, _raycastMask);
		_particles[1].transform.position = new Vector3(startingPoint + _width + _offset, hit.point.y + _height, 0);
		_particles[1].gameObject.SetActive(true);
	}

	private void Start()
	{
		_car = G.GameControl.Car.transform;
	}

	private void Update()
	{
		if (_car == null || G.GameControl.IsPaused) return;
		for (int i = 0; i < 2; i++)
		{
			// _offset is removed so the test uses the emitter's ground x. With _width 300, no
			// offset and emitters at 0 and 300: once the car passes 305 the first jumps to 600,
			// and past 605 the second jumps to 900.
			if (Mathf.Abs(_particles[i].transform.position.x - _offset - _car.position.x) > _width + 5)
			{
				if (_particles[i].transform.position.x - _offset < _car.position.x)
				{
					// If the ray finds no ground, the emitter stays put and the check repeats next
					// frame.
					if (Physics2D.RaycastNonAlloc(new Vector2(_particles[i].transform.position.x + _width * 2, 500), Vector2.down, _hits, 600, _raycastMask) > 0)
					{
						_particles[i].Stop();
						_particles[i].transform.position = new Vector3(_particles[i].transform.position.x + _width * 2, _hits[0].point.y + _height, 0);
						_particles[i].Play();
					}
				}
				else if (Physics2D.RaycastNonAlloc(new Vector2(_particles[i].transform.position.x - _width * 2, 500), Vector2.down, _hits, 600, _raycastMask) > 0)
				{
					_particles[i].Stop();
					_particles[i].transform.position = new Vector3(_particles[i].transform.position.x - _width * 2, _hits[0].point.y + _height, 0);
					_particles[i].Play();
				}
			}
		}
	}
}
