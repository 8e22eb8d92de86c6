/*
 * Idles with a looping squash on spritesContainer. When a car body or wheel enters the trigger, it
 * calls pinhata on the car, squashes to half height, springs back to full height and then resumes
 * idling.
 */
using UnityEngine;
using DG.Tweening;

public class JumpingElement_CS : MonoBehaviour
{
    public Transform spritesContainer; // squash and stretch anim

    bool bouncing;
    // Start is called before the first frame update
    void Start()
    {
        spritesContainer.DOScaleY(0.95f, 1f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnTriggerEnter2D(Collider2D other) {

        if (other.tag == "Car" || other.tag == "CarWheels") {
            // bouncing stays true until the spring-back finishes, so contacts during the bounce
            // are ignored.
            if (!bouncing)
            {
                G.GameControl.Car.pinhata();
                spritesContainer.DOKill();

                spritesContainer.DOScaleY(.5f, .3f).SetEase(Ease.InBounce).OnComplete(OnChargeEnd);
                bouncing = true;


                G.RewiredManager.Rumble(.25f, .1f, -1);
            }
        }
    }

    void OnChargeEnd () {
        spritesContainer.DOScaleY(1, .3f).SetEase(Ease.OutBounce).OnComplete(OnBounceReturnEnd);
    }
    void OnBounceReturnEnd () {
        bouncing = false;
        spritesContainer.DOScaleY(0.9f, 1f).SetEase(Ease.InOutBounce).SetLoops(-1, LoopType.Yoyo);
    }
}
