/*
 * Controls panel whose Back returns to the Options panel with a cancel sound.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class ControlsMenu_Start_CS : ControlsMenu_CS
{
    #region IMPLEMENTAÇÕES
    public override void OnBackImplementation()
    {
        _controller.ShowPanel(PanelType.Options);
        G.SFXManager.UI_Cancel();
    }
    #endregion
}
