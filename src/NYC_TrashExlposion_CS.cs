/*
 * Each enable kicks the top body upward with a 4–6 impulse applied up to 0.5 off-center, so it
 * also spins, then destroys this object 5 seconds later.
 */
using UnityEngine;

public class NYC_TrashExlposion_CS : MonoBehaviour {
	public Animator trashAnimator;

	public Rigidbody2D topBody;
	void OnEnable () 
	{
		Vector2 pushPoint = new Vector2(transform.position.x + Random.Range(-0.5f, 0.5f), transform.position.y);
		topBody.AddForceAtPosition(new Vector2(0, Random.Range(4f, 6f)), pushPoint, ForceMode2D.Impulse);
		
		Invoke("DestroyByTime", 5);
	}

	void Start () 
	{
			
	}

	void DestroyByTime ()
	{
		Destroy(gameObject);
	}

}
