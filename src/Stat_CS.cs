/*
 * Runs a selectable upgrade row for one car stat. Set stores the level and redraws the fill bar
 * and price. Selecting the row points the car menu at it and checks whether the price is
 * affordable, blinking the price red when it is not. Submitting buys through the car menu or plays
 * a cancel sound, and cancel leaves upgrade mode. The affordability check repeats on coin changes
 * while the row is selected.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Stat_CS : MonoBehaviour, ISubmitHandler, ICancelHandler, ISelectHandler, IDeselectHandler
{
    #region Inspector

    /// <summary>
    /// Passed to BuyUpgrade, where 0 to 3 pick engine, stability, wheels and traction.
    /// </summary>
    [SerializeField] int _id;
    [SerializeField] private Text _statName;
    [SerializeField] private Image _fill;
    [SerializeField] private Text _upgradePriceText;
    [SerializeField] private Image _coinImage;
    [SerializeField] private Cursor_CS _cursor;

    #endregion

    #region Local variables

    private int _currentLevel;
    bool _isSelected;
    /// <summary>
    /// Static, so every row uses the menu found by the first row to wake.
    /// </summary>
    private static CarsMenu_CS _carsMenu;

    #endregion

    #region Properties

    public int Level => _currentLevel;

    #endregion

	#region Unity API

    private void Awake()
    {
        if(_carsMenu == null) _carsMenu = GetComponentInParent<CarsMenu_CS>();
		G.DataManager.OnCoinsChanged += OnCoinsChanged;
    }
    public void Set(int value)
    {
        _currentLevel = value;
        // Levels fill in tenths: level 4 fills 0.5 and level 9 fills the whole bar.
        _fill.fillAmount = (value + 1) / 10.0f;
        // At level 9 the price area is hidden and no price is computed.
        if(_currentLevel == 9)
        {
            _upgradePriceText.transform.parent.gameObject.SetActive(false);
            return;
        }
        _upgradePriceText.transform.parent.gameObject.SetActive(true);
        _coinImage.sprite = G.DataManager.tracksData[G.DataManager.LastTrackID].coinSprite;
        _upgradePriceText.text = DataManager_CS.GetPriceByLevel(value).ToString();
    }

	public bool CheckPrice()
    {
        if(DataManager_CS.GetPriceByLevel(_currentLevel) <= G.DataManager.SelectedTrackCoins)
        {
            _upgradePriceText.DOKill(false);
            _upgradePriceText.color = Color.white;
            return true;
        }
        else
        {
            _upgradePriceText.DOKill(false);
            _upgradePriceText.color = Color.white;
            // Blinks forever until a later check or a deselect kills it.
            _upgradePriceText.DOColor(Color.red, 0.2f).SetLoops(-1, LoopType.Yoyo);
            return false;
        }
    }

    public void Select()
    {
        GetComponent<Button>().Select();
    }

    void ISubmitHandler.OnSubmit(BaseEventData eventData)
    {
        _statName.transform.parent.BounceOneTime();
        if(_currentLevel < 9)
        {
            if(CheckPrice())
            {
                // Coins are punched before BuyUpgrade subtracts the price.
                _carsMenu.PunchCoins();
                _carsMenu.BuyUpgrade(_id);
                G.SFXManager.UI_Buy();
            }
            else
            {
                _carsMenu.PunchCoins(true);
                G.SFXManager.UI_Cancel();
            }
        }
        else G.SFXManager.UI_Cancel();
    }
    void ICancelHandler.OnCancel(BaseEventData eventData)
    {
       _carsMenu.ExitUpgradeMode();
    }
    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        _isSelected = true;
        _cursor.Activate();
        _carsMenu.SetSelectedStat(this);
        _statName.transform.Bounce();
        _statName.transform.parent.BounceOneTime();
        CheckPrice();
        G.SFXManager.UI_Navigation();
    }
    void IDeselectHandler.OnDeselect(BaseEventData eventData)
    {
        _isSelected = false;
        _cursor.Activate(false);
        _statName.transform.Bounce(false);
        _statName.transform.parent.BounceOneTime(false);
         _upgradePriceText.DOKill(false);
        _upgradePriceText.color = Color.white;
    }

    private void OnCoinsChanged(int track, int v)
    {
        if(_isSelected) CheckPrice();
    }

    private void OnDestroy()
    {
		G.DataManager.OnCoinsChanged -= OnCoinsChanged;
    }
    #endregion
}
