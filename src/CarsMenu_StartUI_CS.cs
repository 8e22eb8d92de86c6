/*
 * Runs the car menu on the start screen: back returns to the Map panel, losing focus first leaves
 * upgrade mode, and submit starts the boss presentation and stops the music.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarsMenu_StartUI_CS : CarsMenu_CS
{
	#region Overrides

	public override void OnBackImplementation()
    {
        _controller.ShowPanel(PanelType.Map);
        G.SFXManager.UI_Cancel();
    }
	public override void LoseFocus()
    {
        ExitUpgradeMode();
		base.LoseFocus();
    }

    #endregion

    #region Abstract implementation
	public override void OnSubmit()
    {
        _controller.GetComponent<StartUI_Controller_CS>().ShowBossPresentation();
        G.MusicManager.StopMusic();
    }
	#endregion
}
