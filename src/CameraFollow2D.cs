/*
 * Moves an orthographic camera smoothly after the car, offset ahead of and above it, and zooms out
 * as the car speeds up or moves away from the terrain. Start places the camera under a new empty
 * parent, so Shake moves that parent while Update keeps setting the camera's own position, and the
 * two motions add together. G.GameControl.Car must be set before Start runs. StopFollow freezes
 * both following and zooming.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFollow2D : MonoBehaviour
{
    public float delay = 10000f;
    /// <summary>
    /// Used as a Lerp factor times deltaTime; Lerp clamps the factor to 1, so the default of 10000
    /// makes the camera land on the target every frame, and small values such as 2 give a visible
    /// lag.
    /// </summary>
    public float delayX = 10000f;
    public float delayY = 10000f;
    public float x_offset = 15;
    public float y_offset = 6;


    // Target to follow
    private Transform target;
    private Vector2 targetPos;
    private bool follow = true;
    private float height;
    private float width;
    public float startSize;
    private Camera cam;
    private bool shake = false;
    private GameObject parentObj;


    void Start()
    {
        parentObj = new GameObject();
        transform.SetParent(parentObj.transform);
        // Find out the Player object
        target = G.GameControl.Car.transform;
        targetPos = new Vector2(target.position.x + x_offset, target.position.y + y_offset);

        cam = Camera.main;
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;
    }

    void Update()
    {
        if (follow)
        {
            if (target != null)
            {
                targetPos = new Vector2(target.position.x + x_offset, target.position.y + y_offset);

                //camera size determine
                float PosX = Mathf.Lerp(transform.position.x, targetPos.x, Time.deltaTime * delayX);
                float PosY = Mathf.Lerp(transform.position.y, targetPos.y, Time.deltaTime * delayY);
                transform.position = new Vector3(PosX, PosY, transform.position.z);
                // Zoom target is startSize plus half the car's speed, e.g. startSize 20 at speed
                // 30 gives 35; the next line raises it to startSize plus TerrainDistance when that
                // is larger.
                float targetSize = startSize + (Mathf.Abs(target.GetComponent<Rigidbody2D>().velocity.magnitude)) / 2;
                targetSize = Mathf.Max(targetSize, startSize + target.GetComponent<Vehicle_CS>().TerrainDistance());

                // Targets of 45 or more are swapped for 40 rather than capped, so a target of 44
                // eases toward 44 but 46 eases toward 40.
                if (targetSize < 45)
                {
                    GetComponent<Camera>().orthographicSize =
                        Mathf.Lerp(GetComponent<Camera>().orthographicSize, targetSize, Time.deltaTime * 1);
                }
                else
                {
                    GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, 40, Time.deltaTime * 1);
                }

            }

        }
    }

    public void Shake()
    {
        // Shakes the parent for 0.4 seconds, 2 units sideways and 3 up, with 8 vibrations and 90
        // randomness, fading out; SetRelative makes it move around the current position.
        parentObj.transform.DOShakePosition(0.4f, new Vector3(2f, 3, 0), 8, 90f, false, true).SetRelative();
    }
    public void Shake(float duration, float strength)
    {
        // Same shake with the given duration and an equal strength on x and y.
        parentObj.transform.DOShakePosition(duration, new Vector3(strength, strength, 0), 8, 90f, false, true).SetRelative();
    }
    public void StopFollow()
    {
        follow = false;
    }
}
