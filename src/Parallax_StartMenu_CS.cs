/*
 * Builds the start menu's animated background. It spawns the parallax prefab for the last played
 * track, gives its camera the full screen rect and passes the fake car's speed to each layer. It
 * then shifts the layers by the track's vertical offset and renders the camera into a render
 * texture at the track's orthographic size.
 */
using UnityEngine;

public class Parallax_StartMenu_CS : MonoBehaviour
{
    [SerializeField]
    ParallaxConfig[] _parallaxs;

    [SerializeField] float _carSpeed = 80;

    [SerializeField]
    Rigidbody2D _fakeCar;

    [SerializeField]
    RenderTexture _renderTexture;

    void Awake()
    {
        _fakeCar.velocity = Vector2.right * _carSpeed;
        var trackId = G.DataManager.LastTrackID;
        var bg = Instantiate(_parallaxs[trackId].prefab, transform);
        Destroy(bg.GetComponent<AspectUtility> ());
        bg.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        ParallaxingBackGround[] parallaxs = bg.GetComponentsInChildren<ParallaxingBackGround>();
        foreach(ParallaxingBackGround parallax in parallaxs)
        {
            parallax.SetSizeByVelocity(_carSpeed);
        }

        foreach(Transform child in bg.transform)
        {
            child.Translate(Vector3.up * _parallaxs[trackId].verticaOffset);
        }

        var cam = bg.GetComponent<Camera>();

        cam.targetTexture = _renderTexture;
        cam.orthographicSize = _parallaxs[trackId].cameraSize;
    }
}
