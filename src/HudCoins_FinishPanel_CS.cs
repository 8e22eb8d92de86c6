/*
 * Counts the coin display up in 20 steps 0.15 s apart, pulsing its container and playing coin
 * particles while it runs. Set must run first to zero the count and to give the icon and the
 * particles the track's coin sprite.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HudCoins_FinishPanel_CS : MonoBehaviour
{
	[SerializeField]
	Image _symbolImage;
	
	[SerializeField]
	TextMeshProUGUI _value;

	[SerializeField]
	ParticleSystem _particles;

	[SerializeField]
	RectTransform _container;

	int _coins_HUDValue;

	int _endCoins;

	bool _isAddingCoins;

	int _trackID;

	public void Set()
	{
		_trackID = G.DataManager.LastTrackID;
		
		 _coins_HUDValue = 0;
        _value.text = _coins_HUDValue.ToString();
		
		var spriteToUse = G.DataManager.tracksData[_trackID].coinSprite;
        _symbolImage.sprite = spriteToUse;
		_particles.textureSheetAnimation.SetSprite(0, spriteToUse);
	}

    public void UpdateCoins(int coinsToAdd)
    {
		// Stopping a running count first keeps two animations from adding into the same value.
		StopCoroutine("AddCoinsAnimation");
		StartCoroutine("AddCoinsAnimation", coinsToAdd);
    }

	IEnumerator AddCoinsAnimation(int coinsToAdd)
	{
		int steps = 20;

		_isAddingCoins = true;

		// Integer step, so the steps can fall short: 105 coins gives steps of 5 that reach 100,
		// and the final assignment then snaps to 105.
		var stepCoins = coinsToAdd  / steps;

		_container.DOKill();
        _container.localScale = Vector3.one;
		_container.DOScale(Vector3.one * 1.05f, 0.15f).SetLoops(-1, LoopType.Yoyo);

		if (coinsToAdd != 0)
		{
			_particles.Play();

			for (int i = 0; i < steps; i++)
			{
				_coins_HUDValue += stepCoins;
			
				_value.text = _coins_HUDValue.ToString();
				yield return new WaitForSeconds(0.15f);
				G.SFXManager.Coin();
			}
		}

		_coins_HUDValue = coinsToAdd;
		_value.text = _coins_HUDValue.ToString();
		_isAddingCoins = false;
		
		_particles.Stop();
		
		_container.DOKill();
	}



}
