/*
 * In-game pause menu in which submit ids 0 to 3 resume, retry, open options or exit, and the pause
 * button closes the menu. Closing returns to the HUD and unpauses the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu_InGame_CS : PauseMenu_CS {
    public void OnSubmit(int id) {
        switch (id) {
            case 0: // RESUME
                OnBack();
                break;
            case 1: // RETRY
                G.SFXManager.StopSFX();
                // Restarting the coroutine keeps a single pending retry, which waits until loading
                // ends and then reloads the active scene by name.
                StopCoroutine("WaitToRetry");
                StartCoroutine("WaitToRetry");
                break;
            case 2: // OPTIONS
                G.SFXManager.StopSFX();
                _controller.ShowPanel(PanelType.Options);
                break;
            case 3: // EXIT
                G.GameControl.ExitClicked();
                break;
        }
        // The confirm sound plays for every id, including ids that no case handles.
        G.SFXManager.UI_Confirm();
    }

    void Update() {
        // isPlaying is false during panel switches, so a press made mid-transition is ignored.
        if (G.PlayerUI.GetButtonDown("Pausa") && IsOnFocus && G.PlayerUI.isPlaying) {
            OnBack();
        }
    }

    IEnumerator WaitToRetry() {
        yield return new WaitWhile(() => G.GameManager.IsLoading);
        G.GameManager.LoadLevel(SceneManager.GetActiveScene().name);
    }

    public override void OnBackImplementation() {
        _controller.ShowPanel(PanelType.HUD);
        G.GameControl.Pause(false);
        G.SFXManager.UI_Cancel();
    }
}
