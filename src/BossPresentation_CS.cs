/*
 * Fills a boss-intro screen from the last played track's data and drives its effects. Awake hides
 * the canvas group. Show enables the Animator, reveals the canvas and sets the hero sprite, boss
 * sprite and phrase from the track data. PlayParticles and ShakeStar add rumble, particles, sound
 * and DOTween shakes. Show is the only place the Animator is fetched.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossPresentation_CS : MonoBehaviour {
    [SerializeField]
    private Sprite[] _heroImages;
    [SerializeField]
    private Image _heroImage;
    [SerializeField]
    private Image _bossImage;
    [SerializeField]
    private Text _phrase;
    [SerializeField]
    private RectTransform _bolt;
    [SerializeField]
    private RectTransform _star;
    [SerializeField]
    private ParticleSystem _particles;

    Animator _animator;

    void Awake() {
        GetComponent<CanvasGroup>().DeactivateCanvas();
    }

    public void Show() {
        _animator = GetComponent<Animator>();
        _animator.enabled = true;
        GetComponent<CanvasGroup>().ActivateCanvas();
        int trackID = G.DataManager.LastTrackID;
        // Each track stores an index into _heroImages, so every heroPresentationImageIndex must be
        // within that array's length or the lookup throws.
        _heroImage.sprite = _heroImages[G.DataManager.tracksData[trackID].heroPresentationImageIndex];
        _bossImage.sprite = G.DataManager.tracksData[trackID].presentationImage;
        _phrase.text = G.DataManager.tracksData[trackID].presentationPhrase;

        G.SFXManager.BossPresentation();
        G.RewiredManager.Rumble(0.5f, 1, 1);
    }

    public void PlayParticles() {
        G.RewiredManager.Rumble(0.6f, 0.4f, 0);
        G.RewiredManager.Rumble(0.1f, 1f, 1);
        G.RewiredManager.Rumble(0.02f, 3f, 1);
        _particles.Play();
        G.SFXManager.UI_Drop();
    }

    public void ShakeStar() {
        // The DOTween arguments are a 10 s duration, strength, vibrato 10, randomness 90, no
        // snapping and no fade-out, so the star shakes at about twice the bolt's strength.
        _star.DOShakeAnchorPos(10, 1.5f, 10, 90f, false, false);
        _bolt.DOShakeAnchorPos(10, 0.7f, 10, 90f, false, false);
    }
}
