using UnityEngine;

/// <summary>
/// Something slippery on the track: when the car touches it the wheels lose grip until a sponge cleans
/// them, the screen is splatted, and DoStuff runs once.
/// </summary>
public class SlipperyStuff_CS : MonoBehaviour
{
    public GameObject explosion;

    [SerializeField]
    private Color _splatColor = new Color(0.45f, 0.35f, 0.1f, 1f);

    private bool _touched;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_touched || (other.tag != "Car" && other.tag != "CarWheel")) return;
        _touched = true;

        G.GameControl.Car.SetSlippery(true);
        G.InGameUI.ShowSplats(_splatColor);
        G.SFXManager.splat();
        DoStuff();
    }

    protected virtual void DoStuff()
    {
    }
}
