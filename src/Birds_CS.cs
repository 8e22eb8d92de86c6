/*
 * Hides every child sprite and then shows each one after its own random delay of up to one second,
 * while the whole flock swings back and forth along x. MoveRight and MoveLeft each start a linear
 * tween whose completion calls the other, so the swing never ends once the first call, 0.5 to 1.5
 * seconds after Start, begins it. Each leg also flips every sprite to face the way it moves.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Birds_CS : MonoBehaviour
{
    public float moveX = 2f;
    private Vector2 startPos;
    SpriteRenderer[] birdSprites;
    // Start is called before the first frame update
    void Start()
    {
        birdSprites = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer aBirdSprite in birdSprites)
        {
            aBirdSprite.gameObject.SetActive(false);
            StartCoroutine(ActivateBird(aBirdSprite.gameObject, UnityEngine.Random.value));
        }
        startPos = transform.position;
        // Invoke looks the method up by its name, so renaming MoveRight without changing this
        // string stops the flock from ever moving.
        Invoke("MoveRight", UnityEngine.Random.Range(0.5f, 1.5f));
    }
    IEnumerator ActivateBird(GameObject aBird, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        aBird.SetActive(true);
    }

    void MoveLeft()
    {
        transform.DOMoveX(startPos.x, moveX).OnComplete(MoveRight).SetEase(Ease.Linear);
        foreach (SpriteRenderer aBird in birdSprites)
        {
            aBird.flipX = false;
        }
    }

    void MoveRight()
    {
        // moveX is used as both the distance and the duration, so the speed is always one unit per
        // second; with the default of 2, each leg covers 2 units in 2 seconds.
        transform.DOMoveX((transform.position.x + moveX), moveX).OnComplete(MoveLeft).SetEase(Ease.Linear);
        foreach (SpriteRenderer aBird in birdSprites)
        {
            aBird.flipX = true;
        }
    }

}
