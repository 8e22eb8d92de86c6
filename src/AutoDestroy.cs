using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float lifeTime;
    private float timeElapsed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timeElapsed += Time.deltaTime;
        // The check is strictly greater than, so a lifeTime of 0 destroys the object on the first
        // frame.
        if (timeElapsed > lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
