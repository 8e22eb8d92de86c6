/*
 * Declares a 2D trigger callback whose body is empty.
 */
using UnityEngine;

public class Box_CS : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
       
    }
}
