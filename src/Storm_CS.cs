/*
 * Moves a storm left at a random speed and pushes the car left while it stays in the storm's
 * trigger. The push is 20% stronger when the car is in the air, and each push fires a controller
 * rumble. The storm destroys itself once the car is more than 155 units to its right.
 */
using UnityEngine;

public class Storm_CS : MonoBehaviour
{
    private Vector2 velocity;
    private float power;
    private Vehicle_CS car;
    [Tooltip("the power of the push the storm has. please input positive values, tipical values would be 24-30")]
    [SerializeField] private Vector2 pushPowerRange;
    [Tooltip("the movement speed of the storm has. please input positive values, tipical values would be 4-6")]
    [SerializeField] private Vector2 speedRange;
    [SerializeField] private bool shouldPush = true;
    // Use this for initialization
    private void Start()
    {
        Invoke("Init", 0.2f);
    }

    public void Init()
    {
        car = FindObjectOfType<Vehicle_CS>();
        // Worked example: a speedRange of 4–6 gives an x velocity between -6 and -4.
        velocity = new Vector2(Random.Range(-speedRange.x,-speedRange.y), 0f);
        float speedRatio = 0;
        // speedRatio is 0, so power is a random value between -x and -y, times the target frame
        // rate. Worked example: 24–30 at a target of 60 gives -1440 to -1800.
        power = Random.Range(-pushPowerRange.x + speedRatio * 0.5f, -pushPowerRange.y + speedRatio) * Application.targetFrameRate;
        GetComponent<Rigidbody2D>().velocity = velocity;
        GetComponent<SFX_Element_CS>().Play();
    }

    private void OnEnable()
    {
        GetComponent<SFX_Element_CS>().Play();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (shouldPush)
        {
            if (other.tag == "Car" && other.GetComponent<Vehicle_CS>() != null)
            {
                if (G.GameControl.Car.IsOnGround())
                {
                    // The force is applied on every physics step the car stays inside, scaled by
                    // Time.deltaTime.
                    other.GetComponent<Rigidbody2D>().AddForce(new Vector2(power * Time.deltaTime, 0));
                }
                else
                {
                    other.GetComponent<Rigidbody2D>().AddForce(new Vector2(power * 1.2f * Time.deltaTime, 0));
                }
                G.RewiredManager.Rumble(0.18f, 0.1f, 1, false);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (car != null)
        {
            // car only signals that Init has run; the distance check reads G.GameControl.Car
            // directly.
            if (G.GameControl.Car.transform.position.x > transform.position.x + 155)
            {
                Destroy(gameObject);
            }
        }
    }
}
