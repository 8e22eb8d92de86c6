/*
 * Adds extension methods for small UI tweens on transforms and for enlarging text while it is
 * selected.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class MainUIPanelExtensions
{
    #region Bounce transform extension method

    public static void Bounce(this Transform t, bool enabled = true, bool killTweeners = true)
    {
        // With enabled false this only resets the scale, which stops the bounce.
        if(killTweeners) t.DOKill(false);
        t.localScale = Vector3.one;
        if(enabled) t.DOScaleY(1.05f, 0.17f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetUpdate(true);
    }

    /// <summary>
    /// Original font sizes keyed by instance ID, stored on first selection so repeated selection
    /// does not compound: 30 becomes 36 every time, then 30 again on deselect.
    /// </summary>
    static Dictionary<int, int> _fontSizes = new Dictionary<int, int>();
    public static void ScaleText(this Text t, bool selected = true)
    {
        if(selected)
        {
            if(!_fontSizes.ContainsKey(t.GetInstanceID()))
                _fontSizes.Add(t.GetInstanceID(), t.fontSize);
            t.fontSize = (int)(_fontSizes[t.GetInstanceID()] * 1.2f);
        }
        else
        {
            if(_fontSizes.ContainsKey(t.GetInstanceID()))
                t.fontSize = _fontSizes[t.GetInstanceID()];
        }
    }

    public static void BounceOneTime(this Transform t, bool enabled = true, bool onlyVertical = false)
    {
        t.DOKill(false);
        t.localScale = Vector3.one;
        if(enabled)
        {
            // Two yoyo loops grow once and return, 0.14s in all.
            if(onlyVertical) t.DOScaleY(1.1f, 0.07f).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
            else t.DOScale(Vector3.one * 1.1f, 0.07f).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
        }
    }
    #endregion
}
