/*
 * Declares only fields: a 150 activation distance, a car, an object and a flag.
 */
using UnityEngine;

public class ObjectDistanceEnable_CS : MonoBehaviour {

    private float activationDist = 150;
  
    private Transform car;
    public GameObject obj;
    private bool already;

}
