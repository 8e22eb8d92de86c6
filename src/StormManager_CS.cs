/*
 * Spawns storms ahead of the camera's right edge, with at most one on screen at a time. A
 * coroutine waits a random time from timeBetweenStorms. If the last storm is gone, it instantiates
 * stormObject under this object's parent and calls Init. The spawn point is offset ahead of the
 * view by a fixed amount plus the car's speed, and centred vertically. The loop ends if no
 * Vehicle_CS can be found, or when StopStorm is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StormManager_CS : MonoBehaviour
{
    [SerializeField] private GameObject stormObject;
    [SerializeField] private Camera camera;
    [Tooltip("The offset from the right side of the camera")]
    [SerializeField] private float cameraxtraOffset = 95;
    [Tooltip("The speed multiplyer of the speed as an offset extra offset. for example: speed = 2, speedExtraOffset = 3, the extra offset will be 6")]
    [SerializeField] private float speedExtraOffset = 2.4f;
    private Vehicle_CS car;
    private GameObject lastStorm;
    [Tooltip("The min and max time between 2 storms. standard values would be 20-30, note that a new storm won't appear while one is on screen")]
    [SerializeField] private Vector2 timeBetweenStorms;

    // Use this for initialization
    private void Start()
    {
        car = FindObjectOfType<Vehicle_CS>();
        StartCoroutine("StormCoroutine");
    }

    private void Update()
    {
    }

    private IEnumerator StormCoroutine()
    {
        while (true)
        {
            // Worked example: x 20 and y 30 give a wait of 20 to 30 seconds before each check.
            yield return new WaitForSeconds(Random.Range(timeBetweenStorms.x, timeBetweenStorms.y));
            // A destroyed storm compares equal to null, so a new one spawns only after the last is
            // gone. Otherwise another wait begins.
            if (lastStorm == null)
            {
                if (car == null)
                {
                    car = FindObjectOfType<Vehicle_CS>();
                    if (car == null)
                    {
                        break;
                    }
                }

                // Viewport (1,1) at depth 10 is the view's top-right corner; only its x is used.
                Vector2 posRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 10));
                // Worked example: right edge at x 100, offset 95, speed 10 and multiplier 2.4 put
                // the storm at x = 100 + 95 + 24 = 219.
                Vector2 pos = new Vector2(posRight.x + cameraxtraOffset + (car.GetSpeed() * speedExtraOffset),
                    camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10)).y);
                GameObject obj = Instantiate(stormObject, transform.parent);
                obj.transform.position = pos;
                if (obj.GetComponent<Storm_CS>() != null)
                {
                    // Storm_CS.Start also invokes Init after 0.2 s, which picks a new random speed
                    // and power.
                    obj.GetComponent<Storm_CS>().Init();
                }

                lastStorm = obj;
            }
        }
    }

    public void StopStorm()
    {
        StopCoroutine("StormCoroutine");
    }
}
