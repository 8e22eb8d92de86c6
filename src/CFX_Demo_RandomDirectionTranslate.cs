/*
 * Picks a random direction at start and moves the object along it in local space each frame,
 * optionally adding a gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{

	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity;
	private Vector3 dir;

	// Use this for initialization
	void Start ()
	{
		dir = new Vector3 (Random.Range (0f, 360f), Random.Range (0f, 360f), Random.Range (0f, 360f)).normalized;
		// All three random components are positive before this; scaling by axis zeroes the
		// unwanted ones, and adding baseDir means the result need not be unit length.
		dir.Scale (axis);
		dir += baseDir;
	}

	// Update is called once per frame
	void Update ()
	{
		transform.Translate (dir * speed * Time.deltaTime);
		if (gravity) {
			transform.Translate (Physics.gravity * Time.deltaTime);
		}
	}
}
