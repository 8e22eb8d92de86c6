/*
 * Moves the crab back and forth along x with DOTween. After a random 0.5–1.5 s it tweens right by
 * moveX, waits 0.5–1 s, tweens back to its start x and repeats. moveX is both the distance and the
 * duration, so the crab moves at one unit per second. The Animator's Left and Right bools follow
 * the direction and are both false while waiting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Crab_CS : MonoBehaviour
{

	public float moveX = 2f;
	Vector2 startPos;

	Animator crabAnimator;

	void Start()
	{
		crabAnimator = GetComponentInChildren<Animator>();

		// Captured once; MoveLeft returns to this absolute x, while MoveRight moves relative to
		// the current position.
		startPos = transform.position;
		Invoke("MoveRight", Random.Range(0.5f, 1.5f));
	}

	void MoveLeft()
	{

		transform.DOMoveX(startPos.x, moveX).OnComplete(OnMoveLeftEnd).SetEase(Ease.Linear);
		crabAnimator.SetBool("Left", true);
		crabAnimator.SetBool("Right", false);
	}

	void MoveRight()
	{
		transform.DOMoveX(transform.position.x + moveX, moveX).OnComplete(OnMoveRightEnd).SetEase(Ease.Linear);
		crabAnimator.SetBool("Left", false);
		crabAnimator.SetBool("Right", true);
	}

	void OnMoveLeftEnd()
	{
		Invoke("MoveRight", Random.Range(0.5f, 1f));
		crabAnimator.SetBool("Left", false);
		crabAnimator.SetBool("Right", false);
	}

	void OnMoveRightEnd()
	{
		Invoke("MoveLeft", Random.Range(0.5f, 1f));
		crabAnimator.SetBool("Left", false);
		crabAnimator.SetBool("Right", false);
	}


}
