/*
 * Destroys its GameObject when OnAnimationEnd is invoked by name, for example from an animation
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyOnAnimationEnd_CS : MonoBehaviour
{

    void OnAnimationEnd()
    {
        Destroy(gameObject);
    }
}
