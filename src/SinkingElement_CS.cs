/*
 * A body that sinks under the car and floats back up. Collision callbacks set colliding, and
 * Update consumes it each frame by pushing the body down at sinkingSpeed. Once timeBeforeEmerging
 * seconds pass without contact, it rises at reemergingSpeed until it reaches startY, where it is
 * snapped into place and stopped.
 */
using UnityEngine;

public class SinkingElement_CS : MonoBehaviour
{
    [SerializeField] private float sinkingSpeed = .6f;
    [SerializeField] private float reemergingSpeed = .75f;
    [SerializeField] private float timeBeforeEmerging = .3f;

    bool colliding;
    float timeElapsed;

    float startY;

	// Start is called before the first frame update
	void Start()
	{
		startY = transform.position.y;
	}

	// Update is called once per frame
	void Update()
    {
        if (colliding)
        {
            // Only overrides upward or zero velocity, leaving a sink already under way alone.
            if (GetComponent<Rigidbody2D>().velocity.y >= 0)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, -sinkingSpeed);
            }
            // Cleared every frame while OnCollisionStay2D sets it again as long as contact lasts,
            // so the flag means contact since the last frame.
            colliding = false;
        }
        else {
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= timeBeforeEmerging) {
                // Rises only when not already moving up and still below the rest height.
                if (GetComponent<Rigidbody2D>().velocity.y <= 0 && transform.position.y < startY) {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, reemergingSpeed);
                } else {
                    if (transform.position.y >= startY) {
                        transform.position = new Vector3(transform.position.x, startY, transform.position.z);
                        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    }
                }
            }
        }   
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.gameObject.tag == "Car" || col.collider.gameObject.tag == "CarWheel")
        {
            colliding = true;
            timeElapsed = 0;
        }
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.collider.gameObject.tag == "Car" || col.collider.gameObject.tag == "CarWheel")
        {
            colliding = true;
            timeElapsed = 0;
            G.RewiredManager.Rumble(.05f, .05f, 1);
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.collider.gameObject.tag == "Car" || col.collider.gameObject.tag == "CarWheel")
        {
            colliding = false;
        }
    }
}
