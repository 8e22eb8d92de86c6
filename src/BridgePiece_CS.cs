/*
 * Gives a short, light controller rumble whenever a collider tagged CarWheel touches this piece.
 */
using UnityEngine;

public class BridgePiece_CS : MonoBehaviour
{

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.transform.tag == "CarWheel")
        {
            G.RewiredManager.Rumble(0.065f,0.1f,0,false);
        }
    }
}
