/*
 * Each coconut gets a random uniform size. On its first contact with the car or a wheel, it
 * schedules its own destruction 10 seconds later. Wheel contacts also trigger a short controller
 * rumble. When destroyed while its scene is loaded, it spawns its particle prefab at its last
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coconut_CS : MonoBehaviour
{

    [SerializeField]    private GameObject particles;
    private bool collided = false;

    void Start()
    {

        // Scales x and y together by 0.8 to 1.3 and leaves z at 1.
        float scale = Random.Range(0.8f, 1.3f);
        transform.localScale = new Vector3(scale, scale, 1);

    }


    void OnCollisionEnter2D(Collision2D col)
    {
        // Rumbles on every wheel contact, not only the first.
        if (col.collider.gameObject.tag == "CarWheel")
        {
            G.RewiredManager.Rumble(0.1f, 0.1f, 1, false);
        }

        if (col.collider.gameObject.tag == "Car" || col.collider.gameObject.tag == "CarWheel")
        {

            // The guard stops repeated contacts from scheduling the destruction again.
            if (!collided)
            {
                Destroy(gameObject, 10);
                collided = true;
            }
        }


    }

    







    /// <summary>
    /// Particles appear whenever the coconut is destroyed, but not while the scene unloads or the
    /// game quits.
    /// </summary>
    void OnDestroy()
    {
        if (!gameObject.scene.isLoaded) return;

        if (particles != null)
        {
            Instantiate(particles, transform.position, transform.rotation);

        }
        else
        {

            // With no prefab assigned, nothing spawns and an error names the object.
            Debug.LogError("Coconut_CS: va assegnato il particellare a " +gameObject.name);
        }
    }


}
