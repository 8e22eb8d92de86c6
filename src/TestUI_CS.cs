/*
 * Defines a component whose Start and Update methods are empty.
 */
using Rewired;
using UnityEngine;

public class TestUI_CS : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
