/*
 * Runs a loading overlay: FallIn sets the animator's "In" flag, starts the box spawner's fall-in
 * and fades the background in, and FallOut reverses all three. The spawner's completion callbacks
 * set the IsFallenIn and IsFallenOut flags. SetProgress eases the displayed percentage, and in
 * normal mode a repeating invoke writes it to the label.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen_CS : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI _loadingProgress = null;
    [SerializeField] private BoxSpawner_CS _boxSpawner = null;
    [SerializeField] private RectTransform _bottom = null;
    [SerializeField] private Image _background = null;

    private bool _isFallenIn;
    private bool _isFallenOut;

    private Animator _animator = null;

    private float _currentProgress;
    private bool _isFast;
    private float _progressSpeed = 100f;

    public bool IsFallenIn => _isFallenIn;
    public bool IsFallenOut => _isFallenOut;
    public float CurrentProgress => _currentProgress;

    private void Awake() {
        _animator = GetComponent<Animator>();
    }

    public void FallIn(bool fast = false) {
        _animator.SetBool("In", true);
        _boxSpawner.FallIn(() => {
            _isFallenIn = true;
        });

        // SetUpdate(true) runs the fade on unscaled time, so it still plays while Time.timeScale
        // is zero.
        _background.DOFade(1f, 2f).SetUpdate(isIndependentUpdate: true);


        // Fast mode moves the displayed progress ten times quicker and starts no label updates.
        if (fast) {
            _progressSpeed = 1000f;
            _isFast = true;
        }
        else {
            _progressSpeed = 100f;
            _isFast = false;

            InvokeRepeating(nameof(UpdateText), 0f, 0.07f);
        }
    }

    public void FallOut() {
        _animator.SetBool("In", false);
        _boxSpawner.FallOut(() => {
            _isFallenOut = true;
        });

        _background.DOFade(0f, 1f).SetUpdate(isIndependentUpdate: true);
    }

    public void SetProgress(float progress) {
        // Progress of 0.9 or more counts as finished (100). The shown value moves _progressSpeed
        // points per unscaled second. For example, at 60 fps 100 gives about 1.67 points per call,
        // so call once per frame.
        _currentProgress = Mathf.MoveTowards(_currentProgress, progress >= .9f ? 100f : progress * 100f, Time.unscaledDeltaTime * _progressSpeed);
    }

    private void UpdateText() {
        if (_isFast) {
            return;
        }

        // CeilToInt rounds up, so 42.1 shows "Loading 43".
        _loadingProgress.text = "Loading " + Mathf.CeilToInt(_currentProgress);
    }
}
