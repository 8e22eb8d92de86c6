/*
 * Shows a bar of track details with hero and boss portraits, plus Animator-driven show and hide.
 * ShowInfo initializes lazily, then rebuilds the description only when the info differs from the
 * last one: the old copy fades out and is destroyed, and a fresh copy of the inactive template is
 * filled in and slid up. Passing null clears the description and slides the boss portrait away.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InfoBar_CS : MonoBehaviour
{
    #region Inspector

    /// <summary>
    /// Template kept inactive; each shown description is an instantiated copy under the same
    /// parent.
    /// </summary>
    [SerializeField] private GameObject _trackDescriptionRef;
    [SerializeField] private Image _bossImage;
    [SerializeField] private GameObject _bossDefeated;
    [SerializeField] private Image _heroImage;

    #endregion

    #region Local variables

    private GameObject _trackDescription;
    /// <summary>
    /// Null before the first call and after ShowInfo(null); comparing against it means repeating
    /// the same info, or null twice, skips all the work below.
    /// </summary>
    private TrackInfo? _lastInfo;
    private Sprite[] _bossPreviews;
    private CanvasGroup _canvasGroup;
    private Animator _animator;
    
    bool _initialized;

    #endregion

    #region Methods

    private void Initialize()
    {
        _trackDescriptionRef.SetActive(false);
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _bossPreviews = Resources.LoadAll<Sprite>("BossesPreviewsCircle/MonsterIconPreview");
        _initialized = true;
    }
    public void ShowInfo(TrackInfo? info = null)
    {
        if(_initialized == false) Initialize();
        _canvasGroup.ActivateCanvas();

        if(!_lastInfo.Equals(info))
        {
            _lastInfo = info;

            if(_trackDescription)
            {
                GameObject prevDescription = _trackDescription;
                // Clearing the field before the fade lets a new copy take its place at once while
                // the old one finishes fading.
                _trackDescription = null;
                prevDescription.GetComponent<CanvasGroup>().DOFade(0, 0.1f).OnComplete(()=>
                {
                        Destroy(prevDescription);
                });
            }

            if(info != null)
            {
                _trackDescription = Instantiate(_trackDescriptionRef, _trackDescriptionRef.transform.parent);
                Text descriptionLabel = _trackDescription.transform.GetChild(0).GetComponent<Text>();
                Text miscInfo = _trackDescription.transform.GetChild(1).GetComponentInChildren<Text>();
                descriptionLabel.text = "HERO VS " + info.Value.boss;
                
                if(G.DataManager.tracksData[info.Value.ID].Completed)
                {
                    miscInfo.text = "BEST TIME: " + G.DataManager.tracksData[info.Value.ID].BestTime.ToTimeString();
                    _bossDefeated.SetActive(true);
                }
                else
                {
                    miscInfo.text = "BEST DISTANCE: " + G.DataManager.tracksData[info.Value.ID].BestDistance + " ft";
                    _bossDefeated.SetActive(false);
                }

                _trackDescription.SetActive(true);
                RectTransform rtDesc = (RectTransform)_trackDescription.transform;
                // Starts 180 units below and springs up to 0 over 0.6s with an elastic ease.
                rtDesc.anchoredPosition = new Vector2(0, -180);
                rtDesc.DOAnchorPosY(0, 0.6f).SetEase(Ease.OutElastic, 0.08f, 0.27f);
                // The track ID indexes straight into the loaded boss sprites.
                _bossImage.sprite = _bossPreviews[info.Value.ID];
                ((RectTransform)_bossImage.transform.parent).DOAnchorPosX(0, 0.14f);
            }
            else
            {
                  ((RectTransform)_bossImage.transform.parent).DOAnchorPosX(400, 0.3f);
                  _bossDefeated.SetActive(false);
            }
            _bossImage.transform.DOKill(true);
            _bossImage.transform.DOPunchScale(Vector3.one * 0.1f, 0.4f, 10, 0.5f);
            _bossImage.transform.DOPunchRotation(Vector3.one * 5, 0.4f, 10, 0.5f);
            _heroImage.transform.DOKill(true);
            _heroImage.transform.DOPunchScale(Vector3.one * 0.1f, 0.4f, 10, 0.5f);
            _heroImage.transform.DOPunchRotation(Vector3.one * 5, 0.4f, 10, 0.5f);
        }
    }

    public void HideInfoFast()
    {
        _animator.SetBool("Show", false);
        _canvasGroup.DeactivateCanvas();
    }

    public void Show(float delay = 0)
    {
        // Starting the coroutine by name lets this stop a pending delayed show, so only the latest
        // delay applies.
        StopCoroutine("ShowDelayed");
        StartCoroutine("ShowDelayed", delay);
    }
    IEnumerator ShowDelayed(float t)
    {
        yield return new WaitForSeconds(t);
        _canvasGroup.ActivateCanvas();
        _animator.SetBool("Show", true);
    }
    public void Hide()
    {
        // Only clears the Animator flag; the canvas group stays active, unlike in HideInfoFast.
        _animator.SetBool("Show", false);
    }
    #endregion
}
