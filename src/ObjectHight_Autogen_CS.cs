/*
 * At start, places the object hight units above the ground found below it and resets its rotation.
 */
using UnityEngine;

public class ObjectHight_Autogen_CS : MonoBehaviour
{

    public LayerMask mask;
    public float hight;
        
    void Start()
    {
        float y = this.PosTerrain() + hight;
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
            
        transform.rotation = Quaternion.identity;
    }

    void Update()
    {
            
    }


    public float PosTerrain()
    {

        // The ray starts 20 units above and reaches 50 down, so the ground must lie within 30
        // units below; a miss gives a point y of 0.
        return Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y + 20, transform.position.z), -Vector2.up, 50f, mask).point.y;

    }
}
