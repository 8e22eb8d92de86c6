/*
 * Each frame casts a ray 200 units straight down against the Terrain layer. If the ray hits
 * nothing, the object moves 0.025 down, which is 1.5 per second at 60 fps.
 */
using UnityEngine;

public class WheelImpact_CS : MonoBehaviour {

	private CircleCollider2D wheelCollider;
	private LayerMask mask;
	private RaycastHit2D[] _hits = new RaycastHit2D[1];

	// Use this for initialization
	void Start () {
		wheelCollider = GetComponent<CircleCollider2D>();
		mask = LayerMask.GetMask("Terrain");
	}
	
	
	// Update is called once per frame
	void Update () {

		if (Physics2D.RaycastNonAlloc(transform.position, -Vector2.up, _hits, 200, mask) == 0)
			transform.position = new Vector3(transform.position.x, transform.position.y - 0.025f, transform.position.z);
	}
}
