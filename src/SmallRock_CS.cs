using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rock that is destroyed 10 s after the car first hits it, leaving particles.
/// </summary>
public class SmallRock_CS : MonoBehaviour
{    
    [SerializeField] private GameObject particles;
    bool collided;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.gameObject.tag == "Car" || col.collider.gameObject.tag == "CarWheel")
        {
            // The flag keeps later hits from scheduling more destroys.
            if (!collided)
            {
                Destroy(gameObject, 10);
                collided = true;
            }
        }
        if (col.collider.gameObject.tag == "CarWheel") {
            G.RewiredManager.Rumble(.1f, .1f, 1);
        }
    }

    private void OnDestroy()
    {
        // No particles while the scene unloads or the game quits.
        if (!gameObject.scene.isLoaded) return;
        Instantiate(particles, transform.position, transform.rotation);
    }
}
