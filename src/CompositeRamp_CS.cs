/*
 * When a car or car wheel enters the trigger, the ramp falls apart. Its kinematic pieces become
 * dynamic bodies with the configured mass and gravity. After destroyTime seconds, particles spawn
 * at each piece and the whole object is destroyed.
 */
using UnityEngine;

public class CompositeRamp_CS : MonoBehaviour
{
    [SerializeField] private Rigidbody2D[] elements;
    #region Params
    [SerializeField] private float gravity = 1;
    [Tooltip("the mass of the pieces of the snowman")]
    [SerializeField] private float piecesMass = 1.3f;
    [SerializeField] private Collider2D coll;
    [SerializeField] private GameObject particles;
    [SerializeField] private float destroyTime = 15;

    #endregion
    void Start () {

    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Car" || other.tag == "CarWheel") {
            // Turning the trigger off stops later contacts from re-running the collapse and
            // scheduling another Destroy.
            coll.enabled = false;
            foreach (Rigidbody2D r in elements) {
                r.isKinematic = false;
                r.mass = piecesMass;
                r.gravityScale = gravity;
            }
            Invoke("Destroy", destroyTime);
            G.RewiredManager.Rumble(.25f, .2f, 1);
        }
    }

    void Destroy () {
        foreach (Rigidbody2D r in elements) {
            Instantiate(particles, r.transform.position, r.transform.rotation);
        }
        Destroy(gameObject);
    }
}
