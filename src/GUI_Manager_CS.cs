/*
 * Persistent singleton that holds the UI event system and a full-screen fade image. Awake keeps
 * the first instance, publishes its EventSystem through a static field and parses TEXT_COLOR into
 * textColor. It also sets the Rewired input module to ignore the mouse. FadeIn and FadeOut tween
 * the image's alpha with DOTween, and the _fading flag turns any fade request made during a
 * running fade into a no-op.
 */
using DG.Tweening;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUI_Manager_CS : MonoBehaviour
{
    #region Constants

    public const string TEXT_COLOR = "#CAFF29FF";

    #endregion

    #region Static variables

    private static GUI_Manager_CS _instance;
    public static Color textColor;

    #endregion

    #region SerializeFields

    [SerializeField]
    private EventSystem _eventSystem;

    [SerializeField]
    private Image _fade;

    #endregion

    #region Properties

    public static GUI_Manager_CS Instance { get { return _instance; } }
    public bool ScreenBlocked { get { return _blockScreenCalls > 0; } }
    public EventSystem EventSystem { get { return _eventSystem; } }
    /// <summary>
    /// A GameObject converts to bool, so this is true while the shared EventSystem has any object
    /// selected.
    /// </summary>
    public static bool AButtonSelected { get { return _staticEventSystem.currentSelectedGameObject; } }
    public Image Fade { get { return _fade; } }
    public bool IsFading { get { return _fading; } }
    public bool MustShowPressStart { get; set; }
    public bool MustShowControlsAtFirstGame { get; set; } = true;
    public bool MustShowNoUserLoseSaves { get; set; }

    #endregion

    #region Variables

    public static EventSystem _staticEventSystem;

    public GameObject lastSelected;

    int _blockScreenCalls;
    float _screenBlockedForTime;

    bool _fading;

    RewiredStandaloneInputModule _inputModule;

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        //  Singleton with persistence
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            // Returning here stops a duplicate from overwriting the static event system and the
            // text color with its own values.
            return;
        }

        MustShowNoUserLoseSaves = true;
        _staticEventSystem = _eventSystem;
        ColorUtility.TryParseHtmlString(TEXT_COLOR, out textColor);
        _inputModule = _eventSystem.GetComponent<RewiredStandaloneInputModule>();
        _inputModule.allowMouseInput = false;
        _inputModule.allowMouseInputIfTouchSupported = false;
    }

    #endregion

    #region Methods

    public void FadeIn(Color color, float amount = 1.0f, float time = 1.0f)
    {
        if (_fading) return;
        _fading = true;

        _fade.DOKill();
        // Only the tint changes; alpha keeps its current value, so the tween starts from wherever
        // the last fade left it.
        _fade.color = new Color(color.r, color.g, color.b, _fade.color.a);
        // SetUpdate(true) runs the tween on unscaled time, so fades still play while
        // Time.timeScale is 0; completion clears _fading.
        _fade.DOFade(amount, time).OnComplete(OnCompleteOrKill).SetUpdate(true);
    }

    public void FadeOut(Color color, float time = 1.0f)
    {
        if (_fading) return;
        _fading = true;

        _fade.DOKill();
        _fade.color = new Color(color.r, color.g, color.b, _fade.color.a);
        _fade.DOFade(0.0f, time).OnComplete(OnCompleteOrKill).SetUpdate(true);
    }

    void OnCompleteOrKill()
    {
        _fading = false;
    }

    #endregion
}
