/*
 * Title screen panel that animates the logo and shows either a press-to-start prompt or the main
 * buttons. It plays or skips an Animator transition depending on which panel comes before or after
 * it. InitOnAwake starts the looping logo tweens and schedules Punch. ShowPanel and HidePanel
 * coordinate the Animator bools, the canvas group, _isReady and a delayed OnHideCompleted. Button
 * callbacks switch panels through the controller and track each button's highlight state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class StartMenu_CS : Main_UI_Panel_CS {
    [SerializeField]
    private Button[] _buttons;
    [SerializeField]
    private Button _exitButton;
    public bool IsShowingPressToStart { get; private set; }

    [SerializeField]
    private GameObject _pressToStart;
    [SerializeField]
    private GameObject _buttonsContainer;
    [SerializeField]
    private XboxUserSelector_CS _xboxUserSelector;

    private float _logoRotation = 5;
    private float _logoRotationTime = 3.5f;
    private float _punchScale = 0.1f;
    private float _punchDuration = 0.51f;
    private int _punchVibrato = 9;
    /// <summary>
    /// Holds one flag per button, true while that button's highlight is applied, and is sized to
    /// _buttons in InitOnAwake.
    /// </summary>
    private bool[] _buttonsState;

    private Animator _animator;

    System.Action _onShowFunc;
    System.Action _onHideFunc;

    public override void InitOnAwake() {
        base.InitOnAwake();

        _buttonsState = new bool[_buttons.Length];
        _animator = GetComponent<Animator>();

        _rtContainer.anchoredPosition = Vector3.zero;

        // With _logoRotation at 5, the logo first tilts +2.5 degrees over 3.5 s, then the loop
        // swings it by -5 and back, so it rocks between +2.5 and -2.5 degrees.
        _title.DOLocalRotate(new Vector3(0, 0, (_logoRotation / 2)), _logoRotationTime).SetRelative()
             .OnComplete(() => {
                 _title.DOLocalRotate(new Vector3(0, 0, -_logoRotation), _logoRotationTime * 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
             });

        _title.localScale = Vector3.one * 0.9f;
        // SetUpdate(true) keeps these logo loops on unscaled time, and the shake uses Incremental
        // loops.
        _title.DOScale(Vector3.one * 1.1f, 15).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        _title.DOShakePosition(7, 2, 2, 90f, false, false).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

        _pressToStart.SetActive(false);
        _buttonsContainer.SetActive(false);

        // Random.value lies between 0 and 1, so the first punch comes 5 to 10 seconds later, and
        // Punch reschedules itself within the same range.
        Invoke("Punch", Random.value * 5 + 5);
    }

    public override void ShowPanel(System.Action func = null) {
        if (!IsOpen) {
            // Cancelling a pending OnHideCompleted stops an earlier hide from deactivating the
            // canvas that this show turns on.
            CancelInvoke("OnHideCompleted");
            _isReady = false;
            _animator.SetBool("ShowingFromMap", false);
            _animator.SetBool("Hide", false);

            if (G.Initializer.MustShowPressStart) {
                _buttonsContainer.SetActive(false);
                SetPressToStart(true);
                // After the prompt is shown the Initializer is called, and IsShowingPressToStart
                // tells callers the buttons are not up yet.
                G.Initializer.SetMustShowPressToStart();
                IsShowingPressToStart = true;
            } else {
                _buttonsContainer.SetActive(true);
                SetPressToStart(false);
                FocusDefault();
                IsShowingPressToStart = false;
            }

             
            _canvasGroup.ActivateCanvas();
            // Coming back from Map or Cars plays the ShowingFromMap animation, and any other
            // origin runs the show callback right away.
            if (_controller.LastPanel == PanelType.Map || _controller.LastPanel == PanelType.Cars) {
                _animator.SetBool("ShowingFromMap", true);
            } else {
                OnShowPanelCompleted();
            }
            SetReady(0.15f);

            RichPresence_CS.RichPresence(-1);
        }
    }

    void SetPressToStart(bool activate) {
        if (activate) {
            _pressToStart.SetActive(true);
            _pressToStart.GetComponentInChildren<Button>().Select();
            foreach (var text in _pressToStart.GetComponentsInChildren<Text>()) {
                text.transform.Bounce(true, true);
            }
        } else {
            // The prompt is destroyed rather than hidden, so this panel cannot show it again.
            Destroy(_pressToStart.gameObject);
        }
    }

    public void OnShowPanelCompleted() {
        if (_onShowFunc != null) _onShowFunc();
    }

    public override void HidePanel(System.Action func = null) {
        if (IsOpen) {
            _animator.SetBool("ShowingFromMap", false);
            CancelInvoke("OnHideCompleted");
            _isReady = false;

            LoseFocus();

            // Going to Map keeps the canvas visible and plays the Hide animation. Any other panel
            // leaves the menu ready at once and turns the canvas off after 0.5 s.
            if (_controller.PanelToShow == PanelType.Map) {
                _canvasGroup.ActivateCanvas();
                _animator.SetBool("Hide", true);
                SetReady(0.7f);
            } else {
                _isReady = true;
                Invoke("OnHideCompleted", 0.5f);
            }
        }
    }

    private void OnHideCompleted() {
        _canvasGroup.DeactivateCanvas();
        if (_onHideFunc != null) _onHideFunc();
    }

    void Punch() {
        _title.localScale = Vector3.one;
        // Scale is reset to one before each punch, which uses strength 0.1, 0.51 s, vibrato 9 and
        // elasticity 0.5.
        _title.DOPunchScale(Vector3.one * _punchScale, _punchDuration, _punchVibrato, 0.5f);
        Invoke("Punch", Random.value * 5 + 5);
    }

    public void OnPressToStartClicked(bool xboxNotLogged = false) {
        _pressToStart.SetActive(false);
        _buttonsContainer.SetActive(true);
        _buttonsContainer.transform.DOPunchScale(0.1f * Vector3.one, 0.3f, VIBRATO);
        FocusDefault();
        IsShowingPressToStart = false;
        G.SFXManager.UI_Confirm();
    }


    public void OnButtonClick(int id) {
        _currentDefaulSelected = _buttons[id];
        if (id == 0) { // Play
            _controller.ShowPanel(PanelType.Map);
        } else if (id == 1) { //Options
            _controller.ShowPanel(PanelType.Options);
        } else if (id == 2) { //Exit
            // Application.Quit has no effect when running inside the Unity Editor.
            Application.Quit();
        }
        G.SFXManager.UI_Confirm();
    }

    public void OnButtonSelection(int id) {
        // The flag stops repeated selection events from replaying the bounce, cursor and
        // navigation sound.
        if (!_buttonsState[id]) {
            _buttonsState[id] = true;
            var text = _buttons[id].GetComponentInChildren<Text>();
            text.ScaleText(true);
            text.transform.Bounce(true, true);
            _buttons[id].GetComponentInChildren<Cursor_CS>().Activate(true);
            _buttons[id].transform.BounceOneTime(true, false);
            G.SFXManager.UI_Navigation();
        }
    }

    public void OnButtonDeselection(int id) {
        // While the controller is switching panels, deselection is skipped, so the button keeps
        // its highlight and its flag stays true.
        if (_controller.ChangingMenu) return;
        if (_buttonsState[id]) {
            _buttonsState[id] = false;
            var text = _buttons[id].GetComponentInChildren<Text>();
            text.ScaleText(false);
            text.transform.Bounce(false, true);
            _buttons[id].GetComponentInChildren<Cursor_CS>().Activate(false);
            _buttons[id].transform.BounceOneTime(false, false);
        }
    }

    public override void OnBackImplementation() {
    }

    protected void OnDestroy() {
    }
}
