/*
 * Drives the world-map screen. Directional input from the UI player moves a cursor between linked
 * map nodes. Submitting on a track node opens a track info panel, and the difficulty chosen there
 * leads on to the car screen. The controller keeps the selected node, and three flags (moving,
 * showing track info, map focus) decide whether Update reads input and where focus goes. The
 * cursor reports back through a callback that clears the moving flag, and intersection nodes call
 * ShowBaseInfo when selected. The last track ID is kept in persistent storage so the map reopens
 * on it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;
using DG.Tweening;
using Rewired;

public class MapController_CS : Main_UI_Panel_CS {

    [SerializeField]
    private MapCursor_CS _cursor = null;
    [SerializeField]
    private InfoBar_CS _infoBar = null;
    [SerializeField]
    private TrackInfoPanel_CS _trackInfoPanel = null;
    [SerializeField]
    private GameCompletedPanel_CS _gameCompletedPanel = null;

    [SerializeField]
    private IntersectionsData_CS _newYork = null;

    /// <summary>
    /// Only TrackNode_CS children are collected, so the starting selection is always a track node,
    /// never an intersection.
    /// </summary>
    private MapNode_CS[] _trakNodes;
    private MapNode_CS _selected;

    private Player _playerUI = null;

    /// <summary>
    /// Set before asking the cursor to move and cleared by SetNotMoving when the cursor's tween or
    /// punch ends, so only one move is handled at a time.
    /// </summary>
    private bool _isMoving = false;
    private bool _isShowingTrackInfo = false;
    private bool _mapOnFocus = false;

    private bool _isOpen = false;
    private Selectable _lastSelected = null;
    public override bool IsOpen { get { return _isOpen; } }
    /// <summary>
    /// Counts as focused while either the map or its track info panel has focus, so hiding and
    /// focus changes treat the two as one screen.
    /// </summary>
    public override bool IsOnFocus { get { return _mapOnFocus || _trackInfoPanel.IsOnFocus; } }

    public bool IsShowingGameCompleted { get; private set; }
    private int LastTrackID {
        get
        { return DataInterface_CS.GetInt("LastTrackID"); }
        set
        { DataInterface_CS.SetInt("LastTrackID", value); }
    }

    public MapCursor_CS Cursor { get { return _cursor; } }

    public override void InitOnAwake() {
        base.InitOnAwake();

        _rtContainer.anchoredPosition = Vector2.zero;

        // to be able to Resume when the game is autosaved
        LastTrackID = G.DataManager.LastTrackID;

        _trakNodes = GetComponentsInChildren<TrackNode_CS>();

        _playerUI = RewiredManager_CS.Instance.playerUI;

        SelectLastTrack();

    }

    public override void ShowPanel( Action func = null ) {
        // A second call while open only gives focus back and does not rebuild the screen.
        if( !IsOpen ) {
            _isReady = false;
            SetReady(STRONG);
            transform.DOKill();

            FocusDefault();

            _canvasGroup.ActivateCanvas(1f);

            _infoBar.HideInfoFast();
            _isShowingTrackInfo = false;
            _trackInfoPanel.HidePanel();
            
            // se mueve solo cuando viene del inicio
            float newDelay = 0f;
            // Only when arriving from the start menu does the info bar wait 0.7 s before showing;
            // after any other panel it shows at once.
            if( _controller.LastPanel == PanelType.StartMenu) {
                newDelay = 0.7f;
            }

            _infoBar.Show( newDelay );
            _isOpen = true;

            //GAME COMPLETED
            if( G.DataManager.GameCompleted && !DataInterface_CS.Haskey("GameCompletedMessageShowed") ) {
                // The completed message shows once, because its key is written before the panel
                // opens and saved below. Map focus is dropped so that input goes to that panel.
                _mapOnFocus = false;

                IsShowingGameCompleted = true;
                DataInterface_CS.SetInt("GameCompletedMessageShowed", 1);
                _gameCompletedPanel.ShowPanel();
            }

            // Persists the stored keys, including LastTrackID copied in InitOnAwake and the
            // message flag set above.
            DataInterface_CS.Save();

            // RICH PRESENCE
            RichPresence_CS.RichPresence( -1 );

            // new parameter for executing something when panel is showed
            if ( func != null )
            {
                func();
            }
        }
        else {
            SetOnFocus();
        }
    }

    public override void HidePanel( Action func ) {
        if( IsOpen ) {
            _isReady = false;
            SetReady(0.15f);

            // Opening Options over the map keeps the map open and only takes its focus, so on
            // return SetOnFocus can restore the saved selection.
            if( _controller.LastPanel == PanelType.Map && _controller.PanelToShow == PanelType.Options ) {
                LoseFocus();
                return;
            }

            // When neither the map nor its track info has focus, the panel stays open and the
            // callback is not run.
            if( IsOnFocus ) {
                _isOpen = false;

                _infoBar.Hide();
                _isShowingTrackInfo = false;
                _mapOnFocus = false;
                _trackInfoPanel.LoseFocus();

                // A relative move of zero leaves the panel in place and acts as a 0.3 s delay.
                // After it, the track panel is hidden, the canvas is deactivated and the callback
                // runs.
                transform.DOMoveX(0, 0.3f)
                    .SetRelative()
                    .OnComplete( () => {
                        _trackInfoPanel.HidePanel();

                        _canvasGroup.DeactivateCanvas();
                        if ( func != null )
                        {
                            func();
                        }
                    } );
            }
        }
    }

    public override void SetOnFocus() {
        // Focus goes to the track info panel if it is showing, otherwise to the cursor's button.
        // In either case, a selection saved by LoseFocus then replaces it and is consumed.
        if( _isShowingTrackInfo ) {
            _trackInfoPanel.SetOnFocus();
            _mapOnFocus = false;
        }
        else {
            _trackInfoPanel.LoseFocus();
            _mapOnFocus = true;
            IsShowingGameCompleted = false;
            _cursor.GetComponent<Button>().Select();
        }

        if( _lastSelected != null ) {
            _lastSelected.Select();
            _lastSelected = null;
        }
    }

    public override void LoseFocus() {
        if( IsOnFocus ) {
            // With nothing selected, nothing is saved.
            _lastSelected = EventSystem.current.currentSelectedGameObject?.GetComponent<Selectable>();

            // Map focus is cleared only when the map itself held focus. With track info open,
            // _isShowingTrackInfo stays set so that SetOnFocus returns there.
            if( _isShowingTrackInfo ) {
                _trackInfoPanel.LoseFocus();
            }
            else {
                _mapOnFocus = false;
            }
        }
    }

    // ---

    private void SelectLastTrack() {
        // Expects one collected node to carry the stored LastTrackID; the cursor is placed on it
        // directly, without a tween.
        foreach( MapNode_CS node in _trakNodes ) {
            if( node.ID == LastTrackID ) {
                node.SetSelected();
                _selected = node;
                break;
            }
        }

        _cursor.transform.position = _selected.transform.position;
        ShowBaseInfo();
    }

    private void Update() {
        // Input is read only while the map has focus, no move is running and the UI player is
        // flagged as playing; ShowTrackInfo and HideTrackInfo turn that flag off for a while.
        if( _mapOnFocus && !_isMoving && G.PlayerUI.isPlaying ) {
            MapNode_CS nextNode = null;

            if( _playerUI.GetButtonDown("CursorUp") ) {
                _isMoving = true;
                // The cursor returns the node it is heading to, or null when there is no neighbour
                // that way and it plays a punch instead. SetNotMoving is called when either
                // animation ends.
                nextNode = _cursor.Move(MoveDirection.Up, _selected, SetNotMoving );
            }
            else if( _playerUI.GetButtonDown("CursorDown") ) {
                _isMoving = true;
                nextNode = _cursor.Move(MoveDirection.Down, _selected, SetNotMoving );
            }
            else if( _playerUI.GetButtonDown("CursorRight") ) {
                _isMoving = true;
                nextNode = _cursor.Move(MoveDirection.Right, _selected, SetNotMoving );
            }
            else if( _playerUI.GetButtonDown("CursorLeft") ) {
                _isMoving = true;
                nextNode = _cursor.Move(MoveDirection.Left, _selected, SetNotMoving );
            }

            // Selection switches at once, before the cursor arrives. With a null result the moving
            // flag stays set until the punch ends.
            if( _isMoving && nextNode != null ) {
                _selected.SetDeselected();
                _selected = nextNode;
                _selected.SetSelected();
            }
        }
    }

    public void ShowBaseInfo() {
        if( _selected.NodeType == NodeType.Track ) {
            TrackInfo info = G.DataManager.tracksData[_selected.ID];
            _infoBar.ShowInfo( info );
        }
        else {
            _infoBar.ShowInfo();
        }
    }

    public void ShowTrackInfo() {
        // Opens only on a track node with the cursor within 80 units of it, so a submit during
        // travel is ignored until the cursor gets close.
        if( _selected.NodeType == NodeType.Track && Vector3.Distance(_cursor.transform.position, _selected.transform.position) < 80 ) {
            // Input is paused and then restored by ReactivateUIPlayer after STRONG seconds;
            // cancelling first restarts the timer instead of stacking calls.
            G.PlayerUI.isPlaying = false;
            CancelInvoke("ReactivateUIPlayer");
            Invoke("ReactivateUIPlayer", STRONG);

            _mapOnFocus = false;
            // The exact type is compared, so subclasses of TrackNode_CS do not update the stored
            // ID.
            if( _selected.GetType() == typeof(TrackNode_CS) ) {
                LastTrackID = _selected.GetComponent<TrackNode_CS>().ID;
            }

            _trackInfoPanel.ShowPanel();

            _infoBar.Hide();
            _isShowingTrackInfo = true;

            G.SFXManager.UI_Confirm();
        }
    }

    public void HideTrackInfo() {
        G.PlayerUI.isPlaying = false;
        CancelInvoke("ReactivateUIPlayer");
        Invoke("ReactivateUIPlayer", STRONG);

        // Clearing this flag makes the next SetOnFocus send focus to the map cursor rather than to
        // the track panel.
        _isShowingTrackInfo = false;
        _infoBar.Show(0.1f);
        _trackInfoPanel.HidePanel();
        FocusDefault();
    }

    private void ReactivateUIPlayer() {
        G.PlayerUI.isPlaying = true;
    }
    
    private void SetNotMoving() {
        _isMoving = false;
    }

    public void TrackSelected( int difficulty ) {
        // Stores the choice in the data manager before switching to the Cars panel.
        G.DataManager.LastTrackID = _selected.ID;
        G.DataManager.LastCarID = _selected.ID;
        G.DataManager.Difficulty = difficulty;

        _controller.ShowPanel(PanelType.Cars);
    }

    public override void OnBackImplementation() {
        // Back from the map always returns to the start menu.
        _controller.ShowPanel(PanelType.StartMenu);
        G.SFXManager.UI_Cancel();
    }
}
