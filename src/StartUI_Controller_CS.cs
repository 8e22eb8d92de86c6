/*
 * Drives the start scene UI. Awake initializes the panel controller and opens either the
 * press-start menu or the map, and input stays off until one second after Start. Pause toggles
 * only with a non-keyboard controller, and only on the cars panel or on the map when the
 * game-completed screen is not shown. Opening pause saves the current selection and takes focus
 * from the active panel; closing restores both. The boss presentation turns input off, hides the
 * panels and starts the game after three seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartUI_Controller_CS : MonoBehaviour
{
    [SerializeField]
    PauseMenu_Start_CS _pauseMenu;
    
    [SerializeField]
    BossPresentation_CS _bossPresentation;

    [SerializeField]
    NoControllerPanel_CS _noControllerPanel;

    [SerializeField]
    XboxNoUserPanel _xboxNoUser;
    
    PanelsController_CS _controller;

    /// <summary>
    /// Set when pause opens, then restored and cleared when it closes.
    /// </summary>
    UnityEngine.UI.Selectable _selectedBeforePause;

    private void Awake()
    {
       G.PlayerUI.isPlaying = false; 
       _controller = GetComponent<PanelsController_CS>();
       _controller.Initialize();
       
       if (G.Initializer.MustShowPressStart)
           ShowPanel(PanelType.StartMenu);
       else
           ShowPanel(PanelType.Map);

       G.MusicManager.PlayMusic(-1);
    }

    void Update()
    {
        if (G.PlayerUI.isPlaying && (G.PlayerUI.GetButtonDown("Pausa")) && G.RewiredManager.LastControllerVersion != ControllerVersion.Keyboard)
        {
           if( (_controller.LastPanel == PanelType.Map && !(_controller.GetPanel(PanelType.Map) as MapController_CS).IsShowingGameCompleted) || _controller.LastPanel == PanelType.Cars)
           {
                ShowPause(!_pauseMenu.IsOpen);
           }
        }
    }

    public void ShowPause(bool enable)
    {
        if (enable && !_pauseMenu.IsOpen)
        {
            G.PlayerUI.isPlaying = false;
            // With nothing selected, nothing is restored on resume.
            _selectedBeforePause = EventSystem.current.currentSelectedGameObject?.GetComponent<Selectable>();
            _controller.GetPanel(_controller.LastPanel).LoseFocus();
            // Input stays off until the pause panel runs ReactivateControls as its callback.
            _pauseMenu.ShowPanel(ReactivateControls);
        }
        else if (!enable && _pauseMenu.IsOpen)
        {
            // Input is turned off here as well and comes back only when the hide callback calls
            // ReactivateControls.
            G.PlayerUI.isPlaying = false;
            _pauseMenu.HidePanel(ReactivateControls);
            _controller.GetPanel(_controller.LastPanel).SetOnFocus();
            _selectedBeforePause?.Select();
            _selectedBeforePause = null;
        }
    }


    private void ReactivateControls()
    {
        G.PlayerUI.isPlaying = true;
    }

    private void OnControllerAssigned()
    {
        _noControllerPanel.HidePanel();
    }

    IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(1f);
        G.PlayerUI.isPlaying = true;
    }

     public void ShowPanel(PanelType type)
     {
         _controller.ShowPanel(type);
     }

     public void ShowBossPresentation()
     {
         G.PlayerUI.isPlaying = false;
         _controller.ShowPanel(PanelType.None,false);
         _bossPresentation.Show();
         // LaunchGame is invoked by its name as a string, so renaming the method breaks this
         // delayed start.
         Invoke("LaunchGame",3f);
     }

     void LaunchGame()
     {
         G.GameManager.Play();
     }

     void OnNoController()
     {
         // The no-controller panel is not shown while the press-to-start prompt is up.
         if (GetComponentInChildren<StartMenu_CS>().IsShowingPressToStart)
         {
             return;  
         }
         _noControllerPanel.ShowPanel();
     }

     public void ShowNoUserPanel()
     {
        _xboxNoUser.ShowPanel();
     }

    public void HideNoUserPanel()
    {
       _xboxNoUser.HidePanel();
    }

    void OnDestroy()
    {
    }
}
