using UnityEngine;

/// <summary>
/// Blinking warning sprite: visible 0.75 s, hidden 0.75 s, repeating forever.
/// </summary>
public class DangerSignal_CS : MonoBehaviour
{
    SpriteRenderer renderer;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        Activate();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Activate () {
        renderer.enabled = true;
        // Activate and Deactivate schedule each other, so calling Activate again stacks an extra
        // cycle.
        Invoke("Deactivate", .75f);
    }
    public void Deactivate () {
        renderer.enabled = false;
        Invoke("Activate", .75f);
    }
}
