/*
 * Init gives the meteor a random down-left velocity. 0.2 seconds later, it plays the meteor's
 * sound and puts a warning sign for 3.5 seconds where its straight-line path meets the layer.
 * Touching the car triggers the bomb destruction, and touching terrain shakes the camera and
 * rumbles more the closer the car is. Either way, the explosion objects are detached and the
 * meteor is destroyed.
 */
using UnityEngine;

public class Meteor_CS : MonoBehaviour
{  
    [SerializeField] private GameObject dangerSignal;
    private Vector2 velocity;
    public LayerMask raycastLayer;
    public Transform explosion;
    public ParticleSystem particles;
    public ParticleSystem particlesExplosion;
    private CameraFollow2D cameraFollow;
    private float distMax = 55f;
    
    void Start()
    {
        cameraFollow = Camera.main.GetComponent<CameraFollow2D>();
    }

    public void Init() {
        velocity = new Vector2( Random.Range(-3f, -4f), Random.Range(-11f, -16f));
        GetComponent<Rigidbody2D>().velocity = velocity;
        Invoke("InstantiateDanger", .2f);
    }

    public void InstantiateDanger () {
        GetComponentInChildren<SFX_Element_CS>().Play();
        RaycastHit2D hit = Physics2D.Raycast(transform.position, velocity, 200, raycastLayer);
        if (hit.collider != null)
        {
            GameObject danger = Instantiate(dangerSignal, transform.parent);
            // The sign sits back along the path by 0.3 of the velocity. For a velocity of (-3.5,
            // -14), that is 1.05 right of and 4.2 above the hit.
            danger.transform.position = new Vector3(hit.point.x - velocity.x * .3f, hit.point.y - velocity.y * .3f, 0);
            Destroy(danger, 3.5f);
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Car") {
            G.GameControl.DestroyFromBomb();
            Explosion();
        }
        if (other.tag == "TerrainSegment") {
            if (G.GameControl.Car != null) {
                float distance = Mathf.Abs(G.GameControl.Car.transform.position.x - transform.position.x);
                if (distance < distMax) {
                    // Strength falls linearly with distance: 22 units away gives 0.6, so a shake
                    // of 1.8 and a rumble of 0.39.
                    float percentage = 1 - (distance / distMax);
                    cameraFollow.Shake(.1f, percentage * 3);
                    G.RewiredManager.Rumble(.65f * percentage, .15f, -1);
                }
            }
            Explosion();
        }
    }

    private void Explosion () {
        // Reparenting the explosion and particle objects first lets them outlive the Destroy
        // below.
        explosion.SetParent(transform.parent);
        explosion.gameObject.SetActive(true);
        particles.transform.SetParent(transform.parent);
        particles.Stop();
        particlesExplosion.transform.SetParent(transform.parent);
        particlesExplosion.gameObject.SetActive(true);
        Destroy(gameObject);
    }
}
