/*
 * Opens the car menu straight into upgrade mode; leaving upgrade mode also goes back, which shows
 * the Finish panel, and submit does nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CarsMenu_InGame_CS : CarsMenu_CS
{
	#region Overrides

	public override void OnBackImplementation()
    {
        _controller.ShowPanel(PanelType.Finish);
        G.SFXManager.UI_Cancel();
    }
	public override void ExitUpgradeMode()
    {
		base.ExitUpgradeMode();
        OnBack();
    }
    public override void ShowPanel(Action func)
    {
        base.ShowPanel(func);
        EnterUpgradeMode();
    }

    #endregion

    #region Abstract implementation

    public override void OnSubmit(){}

    #endregion
}
