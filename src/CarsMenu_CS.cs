/*
 * Shows a car selection and upgrade panel on top of a sliding main UI panel, reading every value
 * from G.DataManager through the last chosen car and track IDs. ShowPanel and BuyUpgrade redraw
 * the preview, name, four stat bars and coin count from that shared data. In normal mode the
 * confirm button reads Play and the Upgrade input enters upgrade mode. In upgrade mode focus moves
 * to the stats and the confirm button follows the selected stat. Stat entries call back into
 * BuyUpgrade, PunchCoins, SetSelectedStat and ExitUpgradeMode, and subclasses decide what submit
 * and back do.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public abstract class CarsMenu_CS : Main_UI_Panel_CS
{
    #region Inspector

    [SerializeField] private CarSelector_CS _carSelector;
    [SerializeField] private Image _coinsImage;
    [SerializeField] private Text _coins;
    [SerializeField] private ButtonLegend_CS _confirmButton;
    [SerializeField] private CanvasGroup _upgradeButton;

    [Header("Info Fields")]
    [SerializeField] private Image _carPreview;
    [SerializeField] private TextMeshProUGUI _carName;
    [SerializeField] private Text _carDescriptions;

    [SerializeField] private Stat_CS _stat1;
    [SerializeField] private Stat_CS _stat2;
    [SerializeField] private Stat_CS _stat3;
    [SerializeField] private Stat_CS _stat4;

    #endregion

    #region Local variables

    /// <summary>
    /// Preview sprites keyed by the number after the first underscore in each sprite's name, filled
    /// once in InitOnAwake.
    /// </summary>
    private Dictionary<int, Sprite> _carsSprites = new Dictionary<int, Sprite>();
    private bool _isUpgradeMode;
    private Stat_CS _selectedStat;

    #endregion

    #region Abstracts

    public abstract void OnSubmit();

    #endregion

    #region Properties

    private int LastCarID
    {
        get => G.DataManager.LastCarID;
        set => G.DataManager.LastCarID = value;
    }

    private int LastTrackID
    {
        get => G.DataManager.LastTrackID;
        set => G.DataManager.LastTrackID = value;
    }

    private CarInfo LastCarInfo => G.DataManager.carsData[LastCarID];

    #endregion

    #region Unity API

    public override void InitOnAwake()
    {
        base.InitOnAwake();
            // Subscribed here and removed in OnDestroy, so the coin label and buttons follow coin
            // changes for as long as the panel exists.
            G.DataManager.OnCoinsChanged += OnCoinsChanged;

            #region Loading car sprites once

            Sprite[] carsPreviews = Resources.LoadAll<Sprite>("CarsPreviews");
            for(int i = 0; i < carsPreviews.Length; i++)
            {
                // A sprite named "Car_3" maps to ID 3; a name without an underscore or with a
                // non-numeric part throws here, and two sprites with the same ID make Add throw.
                int id = int.Parse(carsPreviews[i].name.Split('_')[1]);
                _carsSprites.Add(id, carsPreviews[i]);
            }

        #endregion

            _confirmButton.Pulse();

            _carName.transform.Bounce();
    }
    public override void ShowPanel(Action func)
    {
        if(IsOpen) return;

        base.ShowPanel(func);
        // Coins are counted per track, so both the coin icon and the amount come from the last
        // track.
        _coinsImage.sprite = G.DataManager.tracksData[LastTrackID].coinSprite;
        _coins.text = G.DataManager.Coins[LastTrackID].ToString();
        
        SetInfos();
        CarPreviewPulse();
    }
    
    private void OnDestroy()
    {
            G.DataManager.OnCoinsChanged -= OnCoinsChanged;
    }

    private void Update()
    {
        // The Upgrade input is read only while the panel has focus and is in normal mode, so
        // pressing it again in upgrade mode does nothing.
        if(!IsOnFocus) return;
        if(_isUpgradeMode) return;

        if(G.PlayerUI.GetButtonDown("Upgrade")) EnterUpgradeMode();
    }
    #endregion

        #region Button press logic

        private void SetInfos()
        {
            SetCarInfo();
            SetStats();
            SetButtons();
        }
        public void BuyUpgrade(int statId)
        {
            int newLevel = 0;
            switch (statId)
            {
                case 0: newLevel = ++G.DataManager.Engine[LastCarID]; break;
                case 1: newLevel = ++G.DataManager.Stability[LastCarID]; break;
                case 2: newLevel = ++G.DataManager.Wheels[LastCarID]; break; 
                case 3: newLevel = ++G.DataManager.Traction[LastCarID]; break;
            }
            // The check runs after the increment, so the purchase that lifts the last of the four
            // stats above 5 is the one that unlocks the achievement.
            if(!Achievements.IsUpgradedToLevel7Unlocked(LastCarID))
            {
                if(G.DataManager.Engine[LastCarID] > 5 &&
                    G.DataManager.Stability[LastCarID] > 5 &&
                    G.DataManager.Traction[LastCarID] > 5 &&
                    G.DataManager.Wheels[LastCarID] > 5)
                {
                    Achievements.UpgradedToLevel7(LastCarID);
                }
            }

            SetStats();
            CarPreviewPulse();

            // The charge uses the level before this purchase, which is the price Stat_CS showed: a
            // stat at 3 becomes 4 and costs GetPriceByLevel(3).
            G.DataManager.Coins[LastTrackID] -= DataManager_CS.GetPriceByLevel(newLevel - 1);
            G.RewiredManager.Rumble(0.5f, STRONG, 0, false);
        }
        public void PunchCoins(bool error = false)
        {
            _coins.transform.parent.DOKill(false);
            _coins.transform.parent.localScale = Vector3.one;
            _coins.transform.parent.DOPunchScale(Vector3.one * 0.1f, STRONG, VIBRATO, 1);

            if(error)
            {
                _coins.DOKill(false);
                _coins.color = Color.white;
                // Four yoyo loops of 0.1s flash the count red and back to white twice.
                _coins.DOColor(Color.red, 0.1f).SetLoops(4, LoopType.Yoyo);
            }
        }

        #endregion

    #region UI State Management

    private void CarPreviewPulse()
    {
        _carPreview.transform.DOKill(true);
        _carPreview.transform.DOScale(Vector3.one * 1.1f, 0.08f).SetLoops(4, LoopType.Yoyo).OnComplete(() => {
            _carPreview.transform.localScale = Vector3.one;
        });

        _carName.transform.parent.DOKill(true);
        ((RectTransform)_carName.transform.parent).DOShakeAnchorPos(DURATION, STRONG, VIBRATO, 0);
        _carName.transform.parent.DOShakeScale(DURATION, STRONG, VIBRATO, 0);
    }

    private void SetCarInfo()
    {
        CarInfo cInfo = G.DataManager.carsData[LastCarID];
        _carPreview.sprite = _carsSprites[LastCarID];
        _carName.text = cInfo.carName;
        _carDescriptions.text = cInfo.description;
    }

    private void SetStats()
    {
        _stat1.Set(G.DataManager.Engine[LastCarID]);
        _stat2.Set(G.DataManager.Stability[LastCarID]);
        _stat3.Set(G.DataManager.Wheels[LastCarID]);
        _stat4.Set(G.DataManager.Traction[LastCarID]);
    }

    public void SetSelectedStat(Stat_CS stat)
    {
        _selectedStat = stat;
        SetButtons();
    }

     public void SetButtons()
    {
        if(_isUpgradeMode)
        {
            _confirmButton.SetLegend("Upgrade");
            // Confirm is enabled only while the selected stat's level is below 8.
            if(_selectedStat.Level < 8) _confirmButton.SetEnable(true);
            else _confirmButton.SetEnable(false);

            _upgradeButton.DeactivateCanvas();
        }
        else
        {
            _confirmButton.SetEnable(true);
            _confirmButton.SetLegend("Play");
            _upgradeButton.ActivateCanvas();
        }
    }

    public void EnterUpgradeMode()
    {
        RichPresence_CS.RichPresence(RichPresence_CS.RichStates.CarUpgrade);
        _confirmButton.Pulse(false);
        _isUpgradeMode = true;
        // Selecting the first stat fires its select handler, which calls SetSelectedStat and so
        // sets _selectedStat and refreshes the buttons.
        _stat1.Select();
        _upgradeButton.DeactivateCanvas();

        G.SFXManager.UI_Confirm();
    }

    public virtual void ExitUpgradeMode()
    {
        CarPreviewPulse();
        _confirmButton.Pulse();
        _selectedStat = null;
        _isUpgradeMode = false;
        ShakeTitle();
        GetComponent<Button>().Select();
        SetButtons();

        G.SFXManager.UI_Cancel();
    }

    private void OnCoinsChanged(int track, int coins)
    {
        // The event's arguments are ignored; the label is always reread for the last track.
        SetButtons();
        _coins.text = G.DataManager.Coins[LastTrackID].ToString();
    }

    #endregion
}
