/*
 * Start and Update have empty bodies, so this component does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsPlacer_CS : MonoBehaviour
{

    void Start()
    {



    }

    void Update()
    {

    }




}
