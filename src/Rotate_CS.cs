/*
 * While rotate is set, spins the object about local Y at rotation_speed degrees per second. Once
 * rotate is cleared, it turns at -400 degrees per second until it is within step (6) degrees of
 * start_angle, then snaps to that angle. Rotate() sets the flag unless rotate_lock is on.
 */
using UnityEngine;

public class Rotate_CS : MonoBehaviour {

	private Transform _cacheTransform;
	public float rotation_speed = -25;
	private float restore_rot_speed = -400;
	public float start_angle = 60;
	private Vector3 gearRotation;
	float step = 6;
	public bool rotate;
	public bool rotate_lock;
	bool restore;
	public bool random;

	// Use this for initialization
	void Start () {

		// Scales the speed by 0.8–1.2, so -25 becomes anything from -20 to -30.
		if (random)
			rotation_speed = Random.Range(0.8f, 1.2f) * rotation_speed;

		transform.localEulerAngles = new Vector3(0, start_angle, 0);
		gearRotation = new Vector3(0, rotation_speed, 0);
		_cacheTransform = transform;

	}
	
	// Update is called once per frame
	void Update () {

		if (rotate) 
		{
			restore = true;
			gearRotation = new Vector3(0, rotation_speed, 0);
			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;
		}
		else 
		if (restore) 
		{
			gearRotation = new Vector3 (0, restore_rot_speed, 0);
			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;
			// At -400 degrees per second a frame can jump several degrees, so the window is ±6
			// rather than an exact match; with the default start_angle of 60 it is 54–66.
			if (_cacheTransform.localEulerAngles.y < start_angle + step && _cacheTransform.localEulerAngles.y > start_angle - step) {
				gearRotation = new Vector3 (0, rotation_speed, 0);
                _cacheTransform.localEulerAngles = new Vector3 (_cacheTransform.localEulerAngles.x, start_angle, _cacheTransform.localEulerAngles.z);
				restore = false;
			}
		}
		
	}

	public void Rotate(bool rec_rotate)
	{
		if (!rotate_lock)
		rotate = rec_rotate;
	}
			
}
