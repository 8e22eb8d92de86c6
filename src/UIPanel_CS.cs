/*
 * Base class for panels built on a canvas group. Showing and hiding switch the group and the focus
 * state, and they run the optional callback only when the open state actually changes.
 * Initialization runs once, from Awake or from an earlier explicit call, and ends with the
 * subclass's InitOnAwake. Focusing selects the remembered default control, and going back resets
 * that to the configured default before the subclass handles back. By default a panel counts as
 * open exactly while it has focus.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class UIPanel_CS : MonoBehaviour
{
    [SerializeField]
    protected Selectable _defaultSelected;

    [SerializeField]
    protected bool _visibleOnAwake;
    
    protected bool _isReady = true;
    bool _isOnFocus;
    
    protected CanvasGroup _canvasGroup;
    private bool _initialized;
    
    protected Selectable _currentDefaulSelected;

    public abstract void InitOnAwake();
    public abstract void OnBackImplementation();
    public virtual bool IsOpen => _isOnFocus;
    
    public virtual bool IsOnFocus => _isOnFocus;

    public bool IsReady => _isReady;

    void Awake()
    {
        Initialize(_visibleOnAwake);
    }

    /// <summary>
    /// The flag lets a controller initialize panels before their Awake; the later Awake call then
    /// does nothing.
    /// </summary>
    public void Initialize(bool visibleOnAwake = false)
    {
        if (!_initialized)
        {
            _initialized = true;
            _canvasGroup = GetComponent<CanvasGroup>();

            if (visibleOnAwake)
            {
                _canvasGroup.ActivateCanvas();
                FocusDefault();
            }
            else
            {
                _canvasGroup.DeactivateCanvas();
            }

            // InitOnAwake runs after the canvas and focus are set up, so subclasses can use
            // _canvasGroup.
            _currentDefaulSelected = _defaultSelected;
            InitOnAwake();
        }
    }

    public virtual void SetOnFocus()
    {
        _isOnFocus = true;
    }

    public virtual void FocusDefault()
    {
        SetOnFocus();

        if (_currentDefaulSelected != null)
        {
            // A new selection is only made when the event system is not already in the middle of
            // changing selection.
            if (!EventSystem.current.alreadySelecting)
            {
                EventSystem.current.SetSelectedGameObject(_currentDefaulSelected.gameObject);
            }
        }
        else
        {
            // With no default configured, this clears the current selection.
            EventSystem.current.SetSelectedGameObject(_defaultSelected == null ? null : _defaultSelected.gameObject);
        }
    }

    public virtual void LoseFocus()
    {
        _isOnFocus = false;
    }

    public virtual void ShowPanel(Action func = null)
    {
        if (!IsOpen)
        {
            _canvasGroup.ActivateCanvas();
            FocusDefault();

            if (func != null)
            {
                func();
            }
        }
    }
    public virtual void HidePanel(Action func = null)
    {
        if (IsOpen)
        {
            _canvasGroup.DeactivateCanvas();
            LoseFocus();

            if (func != null)
            {
                func();
            }
        }
    }

    public virtual void HideFast()
    {
        _canvasGroup.DeactivateCanvas();
        LoseFocus();
    }

    protected void SetReady(float t)
    {
        // Restarting means only the latest call's delay decides when _isReady turns true.
        StopCoroutine("SetReadyRoutine");
        StartCoroutine("SetReadyRoutine", t);
    }

    IEnumerator SetReadyRoutine(float t)
    {
        yield return new WaitForSecondsRealtime(t);
        _isReady = true;
    }

    public virtual void OnBack()
    {
        _currentDefaulSelected = _defaultSelected;
        OnBackImplementation();
    }
}
