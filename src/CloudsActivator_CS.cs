/*
 * Hides every Clouds-tagged object, then every 0.1 s activates only the clouds within 100 units
 * horizontally of the car. Updates stop once stop() is called. A random first delay of 0.1–0.9 s
 * staggers the first check.
 */
using UnityEngine;

public class CloudsActivator_CS : MonoBehaviour {
    private GameObject car;
    public bool stopped;
    private GameObject[] clouds;
    
    // Use this for initialization
    void Start () {
        stopped = false;
        car = GameObject.FindGameObjectWithTag("Car");
        // FindGameObjectsWithTag returns only active objects, so the list is taken once here,
        // before they are deactivated. Clouds created later are not in it.
        clouds = GameObject.FindGameObjectsWithTag("Clouds");
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].SetActive(false);
        }
        InvokeRepeating("Select", Random.Range(0.1f, 0.9f), 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    private void Select()
    {
        if (!stopped)
        {
            // If no Car-tagged object existed at Start, the first Vehicle_CS found becomes the
            // car, and this tick does nothing else.
            if (car == null)
            {
                if (FindObjectOfType<Vehicle_CS>() != null)
                {
                    car = FindObjectOfType<Vehicle_CS>().gameObject;
                }
                return;
            }
            if (car != null)
            {
                for (int i = 0; i < clouds.Length; i++)
                {
                    // Worked example: with the car at x 500, clouds strictly between 400 and 600
                    // are shown and all others hidden.
                    if (clouds[i].transform.position.x < car.transform.position.x + 100 &&
                        clouds[i].transform.position.x > car.transform.position.x - 100)
                    {
                        clouds[i].SetActive(true);
                    }
                    else
                    {
                        clouds[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void stop()
    {
        stopped = true;
    }
}
