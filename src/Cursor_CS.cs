/*
 * Animates a pair of selection arrows that bob toward each other. Awake moves each arrow's parent
 * up to this object's parent. Activate shows or hides the arrows and starts or stops their looping
 * bob.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cursor_CS : MonoBehaviour
{
    [SerializeField]
    private RectTransform _leftCursor, _rightCursor;

    private void Awake()
    {
        // After the move, the arrows' parents sit beside this object instead of under it.
        _leftCursor.parent.SetParent(transform.parent);     
        _rightCursor.parent.SetParent(transform.parent);

        // The left arrow becomes the first sibling and draws behind the others; the right becomes
        // the last and draws on top.
        _leftCursor.parent.SetAsFirstSibling();
        _rightCursor.parent.SetAsLastSibling();
    }

    public void Activate(bool enable = true)
    {
        _leftCursor.GetComponent<Image>().enabled = enable;
        _rightCursor.GetComponent<Image>().enabled = enable;

        if (enable)
        {
            _leftCursor.DOKill();
            _leftCursor.anchoredPosition = Vector3.zero;
            // Both arrows bob 20 units inward and back every 0.22 s on unscaled time, so they
            // still move while paused.
            _leftCursor.DOAnchorPosX(20, 0.22f).SetEase(Ease.OutFlash).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);


            _rightCursor.DOKill();
            _rightCursor.anchoredPosition = Vector3.zero;
            _rightCursor.DOAnchorPosX(-20, 0.22f).SetEase(Ease.OutFlash).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }
        else
        {
            // Disabling only kills the tweens, so the arrows stop wherever they are. Enabling
            // resets them to zero.
            _leftCursor.DOKill();
            _rightCursor.DOKill();
        }
    }
}
