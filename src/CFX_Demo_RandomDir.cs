/*
 * Sets a random rotation once at start, with each Euler angle drawn between the matching min and
 * max components.
 */
using System;
using UnityEngine;
public class CFX_Demo_RandomDir : MonoBehaviour
{

	public Vector3 min = new Vector3 (0, 0, 0);
	public Vector3 max = new Vector3 (0, 360, 0);

	// Use this for initialization
	void Start ()
	{
		transform.eulerAngles = new Vector3 (UnityEngine.Random.Range (min.x, max.x), UnityEngine.Random.Range (min.y, max.y), UnityEngine.Random.Range (min.z, max.z));
	}
}
