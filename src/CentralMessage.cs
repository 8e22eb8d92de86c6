/*
 * Pops a central message, with an optional number beside it, and hides it again. Show and
 * Show(float) both go through DoStuff, which plays particles, opens the canvas and bounces both
 * transforms in from zero scale. It also schedules Hide after 5 s. IsShowing stays true until
 * Hide's shrink tween on the value finishes.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class CentralMessage : MonoBehaviour
{
    [SerializeField] private RectTransform _message, _value;
    [SerializeField] private ParticleSystem _particles;
    [SerializeField] private Image _symbol;
    public bool IsShowing { get; private set; }

    private void Awake(){
        if(_symbol != null){
            // The symbol's sprite comes from the coin sprite of the track at LastTrackID.
            _symbol.sprite = G.DataManager.tracksData[G.DataManager.LastTrackID].coinSprite;
        }
    }
    public void Show()
    {
        DoStuff();
    }
    public void Show(float v)
    {
        // "0.##" keeps at most two decimals, so 3.456 shows as "3.46" and 2 as "2".
        _value.GetComponentInChildren<TextMeshProUGUI>().text = v.ToString("0.##");
        DoStuff();
    }

    void DoStuff()
    {
        IsShowing = true;
        _particles.Play();
        GetComponent<CanvasGroup>().ActivateCanvas();

        // Killing the tweens first lets a new Show cut off a running show or hide animation.
        _message.DOKill();
        _value.DOKill();

        _message.localScale = Vector3.zero;
        _message.DOScale(Vector3.one, 1.1f).SetEase(Ease.OutBounce).OnComplete(() => { _message.Bounce(); });

        _value.localScale = Vector3.zero;
        _value.DOScale(Vector3.one, 1.1f).SetEase(Ease.OutBounce).OnComplete(() => { _value.Bounce(); });

        _message.DOPunchRotation(Vector3.one * 5, 1, 10);
        _value.DOPunchRotation(Vector3.one * 5, 1, 10);

        // Cancelling first restarts the 5 s timer, so repeated Shows push the auto-hide back.
        CancelInvoke("Hide");
        Invoke("Hide", 5);

    }

    public void Hide()
    {
        _message.DOKill();
        _value.DOKill();

        _message.DOScale(Vector3.zero, 1).SetEase(Ease.InBack);
        _value.DOScale(Vector3.zero, 1).SetEase(Ease.InBack)
                .OnComplete(() => { IsShowing = false; GetComponent<CanvasGroup>().DeactivateCanvas(); });
    }
}
