/*
 * Marks a button's legend text and drives its look. At start it fixes the text's current width
 * into a new LayoutElement. Pulse loops a scale bounce, and the two colour setters recolour the
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonLegend_CS : MonoBehaviour
{
    
    //Referências
    [SerializeField] private Text _text;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The width is read after a 0.1 s delay rather than in the first frame, then fixed as
        // minimum and preferred width so layout keeps it when SetLegend changes the text.
        yield return new WaitForSeconds(0.1f);
        RectTransform _rt = _text.transform as RectTransform;

        var layoutElement = _text.gameObject.AddComponent<LayoutElement>();
        layoutElement.minWidth = _rt.rect.width;
        layoutElement.preferredWidth = _rt.rect.width;
    }

    public void Pulse(bool enable = true)
    {
        // Any running pulse is killed first, so repeated calls never stack tweens.
        transform.DOKill();
        if (enable)
        {
            transform.localScale = Vector3.one;
            // Loops forever, scaling 1 to 1.07 and back every 0.25 s each way.
            transform.DOScale(Vector3.one * 1.07f, 0.25f).SetLoops(-1, LoopType.Yoyo).ChangeStartValue(Vector3.one);
        }
        else
            transform.localScale = Vector3.one;
    }

    public void SetLegend(string s)
    {
        _text.text = s;
    }

    public void SetError(bool isError)
    {
        // SetError and SetEnable both write the same colour, so whichever runs last wins.
        _text.color = isError ? Color.red : Color.white;
    }

    public void SetEnable(bool enable)
    {
        _text.color = enable ? Color.white : Color.grey;
    }

}
