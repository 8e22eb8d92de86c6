/*
 * A component whose IsVideoPlayed always returns false. It holds no state.
 */
using UnityEngine;

public class SwitchStartAnimation_CS : MonoBehaviour
{
    public bool IsVideoPlayed
    {
        get
        {
            return false;
        }
    }
}
