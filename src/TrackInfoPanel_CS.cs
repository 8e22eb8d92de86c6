/*
 * Shows details of the last chosen track and then lets the player pick normal or hard before
 * starting. ShowPanel fills in the boss preview, name, description, and either the best time or
 * the best distance from the data manager. An animator bool then plays the transition, and
 * OnShowAnimationCompleted and OnHideAnimationCompleted finish it and run the stored callbacks.
 * OnTrackSelection swaps the info group for the difficulty buttons, whose select and deselect
 * handlers resize and highlight them. Hard mode is refused until the track is completed, and
 * confirming a difficulty calls back into the map controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using System;

public class TrackInfoPanel_CS : UIPanel_CS {

    private Animator _animator = null;

    /// <summary>
    /// Callbacks held between starting an animation and its completion handler; each one runs once
    /// and is then cleared.
    /// </summary>
    private Action _showFunc = null;
    private Action _hideFunc = null;

    [SerializeField]
    private Image _bossPreview = null;
    [SerializeField]
    private GameObject _bossDefeated = null;
    [SerializeField]
    private Text _cityName = null;
    [SerializeField]
    private Text _cityDescription = null;
    [SerializeField]
    private Text _distance = null;
    [SerializeField]
    private Color _distanceColor1 = new Color();
    [SerializeField]
    private Color _distanceColor2 = new Color();
    [SerializeField]
    private CanvasGroup _infos = null;
    [SerializeField]
    private CanvasGroup _difficultyButtons = null;
    [SerializeField]
    private Button _normalButton = null;
    [SerializeField]
    private Button _hardButton = null;

    private Sprite[] _bossesPreviews;

    bool _isOpen = false;
    bool _showingDifficultyButtons = false;

    public override bool IsOpen { get { return _isOpen; } }

    public override void InitOnAwake() {
        _animator = GetComponent<Animator>();

        // Previews are indexed directly by track ID, so the loaded array needs an entry for every
        // ID.
        _bossesPreviews = Resources.LoadAll<Sprite>( "BossesPreviewsSquare" );
    }

    public override void ShowPanel( Action func = null ) {
        // A second call while open changes nothing, including the stored callback.
        if( !IsOpen ) {
            _isOpen = true;

            // Each opening starts on the info view with the difficulty buttons hidden.
            _showingDifficultyButtons = false;
            _infos.ActivateCanvas( 1f );
            _difficultyButtons.DeactivateCanvas();

            int trackID = G.DataManager.LastTrackID;
            _bossPreview.sprite = _bossesPreviews[trackID];
            _cityName.text = G.DataManager.tracksData[trackID].name;
            _cityDescription.text = G.DataManager.tracksData[trackID].Description;
            // A completed track shows the best time, the defeated badge and a white hard label.
            // Other tracks show the best distance (e.g. 7 → "07 ft") and a gray hard label.
            if( G.DataManager.tracksData[trackID].Completed ) {
                _distance.text = G.DataManager.tracksData[trackID].BestTime.ToTimeString();
                _bossDefeated.SetActive(true);
                _hardButton.enabled = true;
                _hardButton.GetComponentInChildren<Text>().color = Color.white;
            }
            else {
                _distance.text = G.DataManager.tracksData[trackID].BestDistance.ToString("00") + " ft";
                _bossDefeated.SetActive(false);
                _hardButton.GetComponentInChildren<Text>().color = Color.gray;
            }

            _distance.color = _distanceColor1;
            // The distance text blinks between the two colours every 0.15 s until HidePanel kills
            // the tween.
            _distance.DOColor( _distanceColor2, 0.15f )
                .SetLoops( -1, LoopType.Yoyo )
                .SetEase( Ease.InOutSine );

            _canvasGroup.ActivateCanvas(1f);
            FocusDefault();

            _showFunc = func;
            _animator.SetBool("Show", true);
            // The drop sound plays 0.4 s after opening. Cancelling first keeps a quick reopen from
            // playing it twice, and HidePanel cancels it too.
            CancelInvoke("PlayDropAudio");
            Invoke("PlayDropAudio", 0.4f);
        }
    }

    public void OnShowAnimationCompleted() {
        // Does nothing once the panel has closed, so a late call cannot bounce the name or run the
        // callback.
        if( IsOpen ) {
            _cityName.transform.Bounce();

        if ( _showFunc != null )
        {
            _showFunc();
            _showFunc = null;
        }
    }
}

    public override void HidePanel( Action func = null ) {
        if( IsOpen) {
            _isOpen = false;

            _distance.DOKill();

            LoseFocus();

            // The callback waits for OnHideAnimationCompleted, and the canvas stays active until
            // then.
            _hideFunc = func;

            _animator.SetBool("Show", false);
            CancelInvoke("PlayDropAudio");
        }
    }

    public void OnHideAnimationCompleted() {
        // Acts only while closed, so a hide completion that arrives after a reopen leaves the
        // panel alone. DOKill(true) finishes the name bounce at its end state.
        if( !_isOpen ) {
            _canvasGroup.DeactivateCanvas();

            _cityName.transform.DOKill(true);

            if( _hideFunc != null ) {
                _hideFunc();
                _hideFunc = null;
            }
        }
    }

    public override void HideFast() {
        if( IsOpen ) {
            base.HideFast();
            _animator.SetBool("Show", false);
        }
    }

    private void PlayDropAudio() {
        G.SFXManager.UI_Drop();
    }

    public void OnTrackSelection()
    {
        _infos.DeactivateCanvas();
        _difficultyButtons.ActivateCanvas(1f);

        // Preselects the button for the difficulty last played on this track: 0 means normal, any
        // other value means hard.
        if ( G.DataManager.tracksData[ G.DataManager.LastTrackID ].LastDifficultyMode == 0 )
        {
            _normalButton.Select();
        } else
        {
            _hardButton.Select();
        }

       _showingDifficultyButtons = true;
    }

    #region Difficulty button calls

    public void OnNormalMode()
    {
        TrackInfo info = G.DataManager.tracksData[G.DataManager.LastTrackID];
        info.LastDifficultyMode = 0;
        GetComponentInParent<MapController_CS>().TrackSelected( 0 );

        G.SFXManager.UI_Confirm();
    }

    public void OnHardMode()
    {
        // Hard mode cannot start until the track is completed.
        if ( !G.DataManager.tracksData[ G.DataManager.LastTrackID ].Completed )
        {
            return;
        }

        TrackInfo info = G.DataManager.tracksData[G.DataManager.LastTrackID];
        info.LastDifficultyMode = 1;
        GetComponentInParent<MapController_CS>().TrackSelected( 1 );

        G.SFXManager.UI_Confirm();
    }

    public void OnCancel(BaseEventData eventData)
    {
        OnBack();
        
    }

    public override void OnBackImplementation()
    {
        GetComponentInParent<MapController_CS>().HideTrackInfo();
        G.SFXManager.UI_Cancel();
    }

    public void OnDifficultyButtonSelection(int i)
    {

        // Index 0 is the normal button; any other value means the hard button.
        if ( i == 0 )
        {
            if ( G.DataManager.tracksData[G.DataManager.LastTrackID].Completed )
            {
                G.SFXManager.UI_Navigation();
            }

            SelectDifficultyButton( _normalButton );

        } else
        {

            // Hard cannot hold focus on an uncompleted track. It plays a cancel sound and tints
            // the label orange-red, and SelectNormal moves focus back to normal.
            if ( !G.DataManager.tracksData[ G.DataManager.LastTrackID ].Completed )
            {
                G.SFXManager.UI_Cancel();
                _hardButton.GetComponentInChildren<Text>().color = new Color( 255f / 255f, 51f / 255f, 0 / 255f, 255f / 255f );
                StartCoroutine( "SelectNormal" );
            } else
            {
                G.SFXManager.UI_Navigation();
                SelectDifficultyButton( _hardButton );
            }

            
        }

        
    }

    private IEnumerator SelectNormal()
    {
        // The wait is in real time, so it runs even at a time scale of zero. Focus moves only if
        // it is still on hard after 0.15 s.
        yield return new WaitForSecondsRealtime( 0.15f );

        if ( EventSystem.current.currentSelectedGameObject == _hardButton.gameObject )
        {
            _normalButton.Select();
        }
    }

    public void OnDifficultyButtonDeselection(int i)
    {
        if ( i == 0 )
        {
            // On an uncompleted track the normal button keeps its highlight, since focus cannot
            // stay on hard.
            if ( G.DataManager.tracksData[ G.DataManager.LastTrackID ].Completed )
            {
                DeselectDifficultyButton( _normalButton );
            }

        } else
        {
            DeselectDifficultyButton( _hardButton );

            // Restores the hard label colour, replacing the orange-red tint set on a refused
            // selection.
            if ( G.DataManager.tracksData[ G.DataManager.LastTrackID ].Completed )
            {
                _hardButton.GetComponentInChildren<Text>().color = Color.white;
            } else
            {
                _hardButton.GetComponentInChildren<Text>().color = Color.gray;
            }
        }
    }

    void SelectDifficultyButton(Button b)
    {
        b.GetComponentInChildren<Cursor_CS>().Activate(true);

        Text text = b.GetComponentInChildren<Text>();
        text.transform.DOKill();

        // Selected text grows from 50 to 60 points, pulses to 1.1 scale and back once, then
        // bounces; DeselectDifficultyButton sets it back.
        text.fontSize = 60;
        text.transform.DOScale(Vector3.one * 1.1f, 0.07f)
                .SetLoops(2, LoopType.Yoyo)
                .OnComplete(() => {
                    text.transform.Bounce();
                });
    }

    void DeselectDifficultyButton(Button b)
    {
        b.GetComponentInChildren<Cursor_CS>().Activate(false);

        Text text = b.GetComponentInChildren<Text>();
        text.transform.DOKill();
        text.transform.localScale = Vector3.one;
        text.fontSize = 50;
    }

    public void OnDifficultyCancel()
    {
        G.SFXManager.UI_Cancel();

        // Returns to the info view with the default selectable focused.
        _defaultSelected.Select();
        _infos.ActivateCanvas( 1f );
        _difficultyButtons.DeactivateCanvas();
        _showingDifficultyButtons = false;
    }

    #endregion
}
