/*
 * While visible, bobs this object (or its parent, when _toParent is set) by offset in an endless
 * 0.95 s yoyo tween. Once it leaves view, the tween is killed and the local position is reset to
 * zero.
 */
using UnityEngine;
using DG.Tweening;

public class FloatingObject_CS : MonoBehaviour
{
    [SerializeField] private float offset = .6f;
    [SerializeField] private bool _toParent;

	private void OnBecameVisible()
	{
		if(_toParent)
			transform.parent.DOMoveY(offset, .95f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		else
			transform.DOMoveY(offset, .95f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}

	private void OnBecameInvisible()
	{
		if(_toParent) {
			transform.parent.DOKill();
			transform.parent.localPosition = Vector3.zero;
		} else {
			transform.DOKill();
			transform.localPosition = Vector3.zero;
		}
	}
}
