/*
 * Shows coloured splat images over the screen and hides them on request or once the game has
 * ended. ShowSplats fades the canvas group in and starts ShowInGroups, which tints each image and
 * pops it into scale in staggered groups. HideSplats fades every image out and then turns the
 * canvas off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Splats_CS : MonoBehaviour {
    [SerializeField]
    private Image[] _splats;
    private bool _isShowing;
    private CanvasGroup _canvasGroup;

    void Awake() {
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.DeactivateCanvas();

        // The array is shuffled once, so the pop-in order differs per instance but stays fixed
        // afterwards.
        _splats.Shuffle();
    }

    public void ShowSplats(Color color) {
        if (_isShowing) return;
        if (G.GameControl.IsGameEnded) return;

        _canvasGroup.DOKill();
        _canvasGroup.DOFade(1, 1.5f);

        _isShowing = true;
        foreach (var image in _splats) {
            image.DOKill();
            image.color = new Color(color.r, color.g, color.b, 0);
        }

        StartCoroutine("ShowInGroups", color);
    }

    IEnumerator ShowInGroups(Color color) {
        int i = 0;

        foreach (var image in _splats) {
            image.color = color;
            image.DOFade(0.7f, Random.Range(1f, 2.5f)).SetLoops(-1, LoopType.Yoyo);

            image.DOKill();
            image.transform.localScale = Vector3.zero;
            image.transform.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutExpo);

            // The pause follows items 0, 3, 6 and so on, so seven images appear as 1, then 3, then
            // 3, each group 0.08 s apart.
            if (i % 3 == 0) yield return new WaitForSeconds(0.08f);
            i++;
        }
    }

    void Update() {
        if (G.GameControl.IsGameEnded && _isShowing) {
            HideSplats();
        }
    }

    public void HideSplats() {
        if (!_isShowing) return;

        _isShowing = false;

        foreach (var image in _splats) {
            image.DOKill();
            _canvasGroup.DOKill();
            // Each image's completion callback deactivates the canvas group, so the deactivation
            // runs once per image.
            image.DOFade(0, 1f).OnComplete(() => _canvasGroup.DeactivateCanvas());
        }
    }
}
