/*
 * Shows one power-up's count on an icon that scales in when the count leaves zero, scales out when
 * it returns to zero, and bounces on other changes. It tells the parent PowerUpDash_CS when
 * scaling in starts and after scaling out finishes, so the dash can reorder its slots.
 * SetUpdate(true) runs the tweens independently of time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
class PowerUpIcon_CS : MonoBehaviour
{
	[SerializeField]
	RectTransform _container;
	[SerializeField]
	RectTransform _image;
	[SerializeField]
	Text _counter;
	[SerializeField]
	PowerupType _type;
	private int _currentCounter;
	private string x = "<size=30>x</size>";
	private PowerUpDash_CS _dash;
	public  PowerupType Type {get {return _type;}}
	public int Counter {get { return _currentCounter; }}
	private float _lastBounceTime;
	
	private void Awake()
	{
		_dash = GetComponentInParent<PowerUpDash_CS>();
		_counter.text = x+"0";
		
		//set as zero
		_container.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// The old count is compared before it is stored. Going 0→2 scales in, 2→0 scales out, 2→3
	/// bounces, and 2→2 does nothing.
	/// </summary>
	public void SetCounter(int c)
	{
		_counter.text = x+c;
		
		if (_currentCounter == 0 && c > 0)
			ScaleIn();
		
		else if (_currentCounter > 0 && c == 0)
			ScaleOut();

		else if (_currentCounter != c)
			Bounce();

		_currentCounter = c;
	}
	
	void ScaleIn()
	{
		_dash.OnAPowerupScaleIn(_type);
		_container.DOKill();	
		_container.DOScale(Vector3.one*1.3f,0.2f).SetUpdate(true).OnComplete(
			()=> { _container.DOScale(Vector3.one,0.1f).SetUpdate(true); }				
		);
	}

	void ScaleOut()
	{
		_container.DOKill();
		_container.DOScale(Vector3.one*1.3f,0.1f).SetUpdate(true).OnComplete(
			()=> { _container.DOScale(Vector3.zero,0.2f).SetUpdate(true).OnComplete(
				() => { _dash.OnAPowerupScaleOut(_type);}
			); }				
		);
	}

	private void Bounce()
	{
		// Allows at most one bounce per 0.1 seconds, and resetting the scale first keeps an
		// interrupted yoyo from leaving the image enlarged.
		if ((Time.time - _lastBounceTime) > 0.1f)
		{
			_lastBounceTime = Time.time;

			_image.transform.DOKill();
			_image.transform.localScale = Vector3.one;	
			_image.transform.DOScale(Vector3.one*1.3f,0.07f).SetUpdate(true).SetLoops(2,LoopType.Yoyo);
		}
	}
}
