using UnityEngine;
using DG.Tweening;
public class PowerUpDash_CS : MonoBehaviour
{
	[SerializeField]
	private PowerUpIcon_CS[] _powerups;
	/// <summary>
	/// Slot 0 is the lower, current icon and slot 1 is the one raised by 210 units; there are only
	/// ever two power-up types.
	/// </summary>
	private PowerUpIcon_CS[] _slots = new PowerUpIcon_CS[2];
	private int _s;
	private int _j;
	public void SetPowerups(int j,int s)
	{
		_powerups[0].SetCounter(j);
		_powerups[1].SetCounter(s);
	}

	private void Awake()
	{
		_powerups[0].transform.localPosition = Vector3.zero;
		_powerups[1].transform.localPosition = Vector3.zero;
	}

	//called from individual powerup
	public void OnAPowerupScaleOut(PowerupType type)
	{		
		// A hidden icon snaps back to the base position, ready for its next scale-in.
		_powerups[(int)type].transform.localPosition = Vector3.zero;
		// When the lower icon vanishes, the raised one bounces back down into slot 0.
		if (_slots[0].Type == type && _slots[1] != null)
		{				
			_slots[0] = _slots[1];
			_slots[1] = null;
			_slots[0].transform.DOKill();
			((RectTransform)_slots[0].transform).DOAnchorPosY(0,0.8f).SetUpdate(true).SetEase(Ease.OutBounce);
		}
	}

	public void OnAPowerupScaleIn(PowerupType type)
	{
		//if the swapping powerup isn't same as the current slot[0], 
		//swap it down to slot [1]
		if (_slots[0] != null && _slots[0].Type != type)
		{
			_slots[1] = _slots[0];			
			_slots[1].transform.DOKill();
			((RectTransform)_slots[1].transform).DOAnchorPosY(210,0.8f).SetUpdate(true).SetEase(Ease.OutBounce);
		}
		
		//set first slot as current powerup and move it (or to stay) up
		_slots[0] = _powerups[(int)type];		
		// Drawn last, so the newest power-up renders above the other one.
		_slots[0].transform.SetAsLastSibling();
		_slots[0].transform.DOKill();
		((RectTransform)_slots[0].transform).DOAnchorPosY(0,0f).SetUpdate(true);		
	}
}
