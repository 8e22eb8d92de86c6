/*
 * Pause menu for the start screen, where each action goes through the StartUI_Controller_CS found
 * among the parents. The options and start screen actions first close the pause and then show
 * their panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu_Start_CS : PauseMenu_CS {
    public void OnSubmit(int id) {
        switch (id) {
            case 0: // RESUME
                OnBack();
                break;
            case 1: // OPTIONS
                GetComponentInParent<StartUI_Controller_CS>().ShowPause(false);
                GetComponentInParent<StartUI_Controller_CS>().ShowPanel(PanelType.Options);
                break;
            case 2: // START SCREEN
                GetComponentInParent<StartUI_Controller_CS>().ShowPause(false);
                GetComponentInParent<StartUI_Controller_CS>().ShowPanel(PanelType.StartMenu);
                break;
        }
        G.SFXManager.UI_Confirm();

    }

    /// <summary>
    /// Backing out only closes the pause, with no HUD panel or unpause call involved.
    /// </summary>
    public override void OnBackImplementation() {
        GetComponentInParent<StartUI_Controller_CS>().ShowPause(false);
        G.SFXManager.UI_Cancel();
    }
}
