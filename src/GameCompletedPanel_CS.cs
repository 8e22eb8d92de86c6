/*
 * Shows an end-of-game panel that fades in a dark background, plays fireworks, spins two sun
 * images while open and cycles a backdrop between two colours. Submit and cancel both lead to
 * Confirmed, which hides this panel and opens the map panel through the MapController_CS found
 * among its parents. ShowPanel and HidePanel only act when the open state would change.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameCompletedPanel_CS : Main_UI_Panel_CS, ISubmitHandler,ICancelHandler
{
    #region Inspector

    [SerializeField] private Image _background;
    [SerializeField] private ParticleSystem _fireworks;
    [SerializeField] private Color _color1;
    [SerializeField] private Color _color2;
    [SerializeField] private Transform _sun1, _sun2;
    [SerializeField] private Image _imBak;
    [SerializeField] private float _sun1Rotation;
    [SerializeField] private float _sun2Rotation;
    [SerializeField] private float _colorSwitchTime;

    #endregion

    #region Overrides

    public override void ShowPanel(Action func = null)
    {
        if(IsOpen) return;
        base.ShowPanel(func);
        _fireworks.Play();
        _background.DOKill();
        _background.color = new Color(0,0,0,0);
        _background.DOFade(0.8f, 0.3f).SetUpdate(true);

         // The string must match the method name exactly; the title bounce starts half a second
         // after opening.
         Invoke("BounceTItle", 0.5f);

        _imBak.DOKill();
        _imBak.color = _color1;
        // A loop count of -1 repeats forever, so this colour cycle runs until HidePanel kills it.
        _imBak.DOColor(_color2, _colorSwitchTime).SetLoops(-1, LoopType.Yoyo);
    }
    private void BounceTItle()
    {
        _title.Bounce();
    }

    private void Update()
    {
        if(IsOpen)
        {
            // Rotation fields are degrees per second about Z, scaled by frame time.
            _sun1.Rotate(new Vector3(0,0,_sun1Rotation * Time.deltaTime));
            _sun2.Rotate(new Vector3(0,0,_sun2Rotation * Time.deltaTime));
        }
    }

    public override void HidePanel(Action func = null)
    {
        if(IsOpen)
        {
            base.HidePanel(func);
            _fireworks.Stop();
            _background.DOKill();
            _background.DOFade(0, 0.3f).SetUpdate(true);
            _imBak.DOKill();
        }
    }

    public override void OnBackImplementation()
    {
        Confirmed();
    }

    #endregion

    #region Events

    public void OnCancel(BaseEventData eventData)
    {
        OnBack();
    }
    public void OnSubmit(BaseEventData eventData)
    {
        Confirmed();
    }
    private void Confirmed()
    {
        HidePanel();
        GetComponentInParent<MapController_CS>().ShowPanel(null);
    }
    #endregion
}
