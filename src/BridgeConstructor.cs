using UnityEngine;

/// <summary>
/// Inspector data for a bridge made from bridgeElement copies between bridgeStart and bridgeEnd.
/// </summary>
public class BridgeConstructor : MonoBehaviour
{
    public GameObject bridgeElement;
    private float xOffset;
    private float yOffset;
    public int extraElementsNum;
    public Transform bridgeStart; //it is supposed to be on the incoming side of the bridge and be at the middle height of the first stakes
    public Transform bridgeEnd;  //it is supposed to be on the ending side of the bridge and be at the middle height of the stakes
    [SerializeField] private bool preview;
    private GameObject[] elements;
}
