/*
 * Periodically blasts water up out of a manhole while the car is within 100 units. After
 * timeInactive idle seconds, the water rises 13 units and stays until timeActive. It starts
 * sinking 0.35 seconds before the end and is hidden 2 seconds after. While active, a box cast
 * above the hole pushes any vehicle it finds: an impulse on the first frame of contact, then a
 * steady force each frame.
 */
using UnityEngine;
using DG.Tweening;

public class ManHole_CS : MonoBehaviour
{
    private float contactTime;
    private float elapsedTime;
    private bool active;

    [SerializeField] private float timeActive = 4f;
    [SerializeField] private float timeInactive = 10f;
    [SerializeField] private GameObject water;
    public LayerMask raycastLayer;
    private bool wasPushing = true;
    [SerializeField] private float firstPushStrenght = 75f;
    [SerializeField] private float constantPushStrenght = 40f;
    private float waterHeight = 13;
    private SFX_Element_CS sound;

    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<SFX_Element_CS>();
        // Replaces the inspector's constantPushStrenght. Since it is multiplied by deltaTime, at
        // 60 fps each frame adds about 38 units of force.
        constantPushStrenght = 2280f;
    }

    // Update is called once per frame
    void Update()
    {
        if (G.GameControl.Car != null)
        {
            elapsedTime += Time.deltaTime;
            // elapsedTime keeps counting while the car is far away, so once timeInactive has
            // passed the eruption fires as soon as the car comes within range.
            if (!active && elapsedTime >= timeInactive && Mathf.Abs(G.GameControl.Car.transform.position.x - transform.position.x) < 100f) {
                elapsedTime = 0;
                active = true;
                water.SetActive(true);
                sound.Play();
                water.transform.DOMoveY(water.transform.position.y + waterHeight, .45f);
            }
            // The IsTweening check keeps a sink from starting while the rise or an earlier sink is
            // still running. With the defaults, the sink begins at 3.65 seconds.
            if (active && elapsedTime >= (timeActive - .35f) && !DOTween.IsTweening(water.transform)) {
                water.transform.DOMoveY(water.transform.position.y - waterHeight, .45f);
            }
            if (active && elapsedTime >= timeActive) {
                elapsedTime = 0;
                active = false;
                sound.Stop();
                Invoke("SetWaterInactive", 2f);
            }
            if (active) {
                RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position, new Vector2(3, waterHeight), 0, Vector2.up, 12, raycastLayer);
                for (int i = 0; i < hits.Length; i ++) {
                    if (hits[i].collider != null && hits[i].collider.GetComponent<Vehicle_CS>() != null) {
                        if (wasPushing) {
                            hits[i].collider.GetComponent<Rigidbody2D>().AddForce(Vector3.up * constantPushStrenght * Time.deltaTime);
                            if (Time.timeScale != 0) {
                                G.RewiredManager.Rumble(.4f, .1f, 1);
                            }
                        } else {
                            hits[i].collider.GetComponent<Rigidbody2D>().AddForce(Vector3.up * firstPushStrenght, ForceMode2D.Impulse);
                            if (Time.timeScale != 0) {
                                G.RewiredManager.Rumble(.4f, .15f, 0);
                            }
                        }
                        // Any vehicle hit marks the push as ongoing. Only a null collider or an
                        // inactive hole resets it, and the next contact then gets the impulse
                        // again.
                        wasPushing = true;
                    } else {
                        if (hits[i].collider == null) {
                            wasPushing = false;  
                        }
                    }

                        
                }
            } else {
                wasPushing = false;
            }
        }
    }

    void SetWaterInactive () {
        water.SetActive(false);
    }
}
