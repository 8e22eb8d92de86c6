/*
 * Base credits panel that returns to Options on Back. On show it gives one item a steady pulse and
 * pulses each role in turn. All tweens use unscaled time, so they also play while the game is
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class Credits_CS : Main_UI_Panel_CS
{
    [SerializeField] private RectTransform[] _roles;
    [SerializeField] private RectTransform _mibenex;

    #region IMPLEMENTAÇÕES

    public override void OnBackImplementation()
    {
        _controller.ShowPanel(PanelType.Options);
        G.SFXManager.UI_Cancel();
    }

    public override void ShowPanel(System.Action func = null)
    {
        if (!IsOpen)
        {
            // Role scales are reset here, not on hide, so a cut-off pulse never carries over.
            foreach(var r in _roles)
            {
                r.DOKill();
                r.localScale = Vector3.one;
            }

            base.ShowPanel(func);
            // Loops forever between scale 1 and 1.008, 0.12 s each way, until HidePanel kills it.
            _mibenex.DOScale(1.008f, 0.12f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            StopCoroutine("PulseRoles");
            StartCoroutine("PulseRoles");
        }
    }

    public override void HidePanel(System.Action func = null)
    {
        if (IsOpen)
        {
            base.HidePanel(func);
            _mibenex.DOKill();
            _mibenex.localScale = Vector3.one;
        }
    }
    #endregion


    IEnumerator PulseRoles()
    {
        yield return new WaitForSecondsRealtime(0.28f);

        foreach(var r in _roles)
        {
            // Each role grows to 1.05 and back in 0.14 s. Roles start 0.08 s apart, after a 0.28 s
            // delay.
            r.DOScale(1.05f, 0.07f).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.08f);
        }

        yield return null;
    }
}
