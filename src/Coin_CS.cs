/*
 * When the car or a wheel enters its trigger, the coin adds val coins and plays the coin sound. It
 * then spawns its optional effect and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coin_CS : MonoBehaviour
{

    [SerializeField]
    private int val;
    public GameObject effect;
    [SerializeField]
    private int idx;
 

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Car" || other.tag == "CarWheel")
        {
            G.GameControl.AddCoins(val);

            G.SFXManager.Coin();

            if (effect != null)
            {
                GameObject obj = Instantiate(effect, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);

                // Parenting to the coin's parent rather than the coin keeps the effect alive after
                // the coin is destroyed.
                obj.transform.parent = transform.parent;
                obj.SetActive(true);
            }

            Destroy(this.gameObject);

        }
    }

}
