using UnityEngine;
using UnityEngine.UI;

//Coin che si abiliatno quando passo una certa distanza
public class CoinsDistanceEnable_CS : MonoBehaviour
{

    private Transform car;
    public GameObject obj;
    private bool already;
    /// <summary>
    /// Distance in world units at which the coins switch on.
    /// </summary>
    private float activationDist = 150;

}
