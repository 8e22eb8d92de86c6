/*
 * A persistent singleton that plays menu, intro and track music through one AudioSource. The saved
 * Music_Volume is multiplied by a per-clip factor. Low-pass mode cuts that to 20%, and end-game
 * mode fades it to silence. These two flags decide whether SetAudioSourcesVolume may set the
 * volume directly. PlayMusic maps a track id to a clip and switches clips with DOTween fades.
 */
using System.Collections;
using Rewired;
using UnityEngine;
using DG.Tweening;

public class MusicManager : MonoBehaviour 
{	
	/// <summary>
	/// Set by the first instance's Awake; later instances destroy themselves.
	/// </summary>
	public static MusicManager Instance { get; private set; }
    [SerializeField] private AudioClip[] _intro;
    [SerializeField] private AudioClip _menu;
    [SerializeField] private AudioClip _himalaya;
    [SerializeField] private AudioClip _treasureIsland;
    [SerializeField] private AudioClip _jungle;
    [SerializeField] private AudioClip _moon;
    [SerializeField] private AudioClip _newYork;
    private AudioSource _audioSource;
    private AudioLowPassFilter _lowPassFilter;
    /// <summary>
    /// Per-clip multiplier, set to 0.6 or 0.7 in PlayMusicRoutine before the clip plays.
    /// </summary>
    private float musicScaleVolume = 0.7f;
    private const float SCALE_FACTOR = 1f;

    private bool _isLowPass;
    private bool _isLowVolumeForEndGame;

    private bool _isIntro;

    public float Volume
    {
        get
        {
            // On first read with no saved key, the getter writes and returns the default of 1.
            if(DataInterface_CS.Haskey("Music_Volume"))
            {
                return DataInterface_CS.GetFloat("Music_Volume");
            }
            else
            {
                DataInterface_CS.SetFloat("Music_Volume", 1);
                return 1;
            }
        }
        set
        {
            // The live source is adjusted first, then the value is saved.
            SetAudioSourcesVolume(value);
            DataInterface_CS.SetFloat("Music_Volume", value);
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            // A second copy, for example from reloading a scene that holds one, is removed before
            // Initialize. Only the first instance's source and filter are used.
            DestroyImmediate(gameObject);
            return;
        }
        Initialize();
    }

    void Initialize()
    {
        _lowPassFilter = GetComponent<AudioLowPassFilter>();
        _audioSource = GetComponent<AudioSource>();
        SetAudioSourcesVolume(Volume);
    }

    private void SetAudioSourcesVolume(float v)
    {
        // Worked example: saved volume 1 and factor 0.7 give 0.14 with low pass and 0.7 without.
        // In end-game mode without low pass nothing is set, so the running fade continues. DOKill
        // cancels any fade before a direct set.
        if (_isLowPass)
        {
            _audioSource.DOKill();
            _audioSource.volume = v * SCALE_FACTOR * 0.2f * musicScaleVolume;
        }
        else if (!_isLowVolumeForEndGame)
        {
            _audioSource.DOKill();
            _audioSource.volume = v * SCALE_FACTOR * musicScaleVolume;
        }
    }

    public void Intro(int i)
    {
        _isIntro = true;
        // The index picks from _intro. _isIntro makes the next clip change skip the fade-out.
        _audioSource.clip = _intro[i];
        _audioSource.Play();
    }

    public void PlayMusic(int id = -1)
    {
        // Stopping by name first cancels a switch still in progress. This works because the
        // routine is also started by name.
        StopCoroutine("PlayMusicRoutine");
        StartCoroutine("PlayMusicRoutine", id);
    }

    private IEnumerator PlayMusicRoutine(int id)
    {
        LowPass(false);
        LowVolumeForEndGame(false);
        AudioClip newClip;
        // Ids not listed below, including the default -1, select the menu clip.
        if(id == 0 || id == 1||  id == 4)
        {
            newClip = _himalaya;
            musicScaleVolume = 0.6f;
        }
        else if (id == 2)
        {
            musicScaleVolume = 0.7f;
            newClip = _treasureIsland;
        }
        else if (id == 3 || id == 7|| id == 8)
        {
            musicScaleVolume = 0.6f;
            newClip = _jungle;
        }
        else if (id == 6 || id == 9)
        {
            musicScaleVolume = 0.7f;
            newClip = _moon;
        }
        else if (id == 5 || id == 10)
        {
            musicScaleVolume = 0.7f;
            newClip = _newYork;
        }
        else 
        {
            musicScaleVolume = 0.7f;
            newClip = _menu;
        }

        if (_audioSource.clip != newClip)
        {
            _audioSource.DOKill();
            // The killed fade-back would have ended the end-game quiet mode; the new clip ends it.
            _isLowVolumeForEndGame = false;
            // After an intro the new clip starts at once at its target volume; otherwise the old
            // clip fades out over 1 s first.
            if (!_isIntro)
                yield return _audioSource.DOFade(0, 1f).WaitForCompletion();
            else
            {
                _audioSource.volume = Volume * SCALE_FACTOR * musicScaleVolume;
                _isIntro = false;
            } 

            _audioSource.clip = newClip;
            _audioSource.Play();
            // After a fade-out this fades in from 0 over 1 s. After an intro it fades to the value
            // already set.
            _audioSource.DOFade(Volume * SCALE_FACTOR * musicScaleVolume, 1f);
        }
        else if(id != -1)
        {
            // When the clip is unchanged, an explicit id restarts it from the beginning, while -1
            // leaves it playing.
            _audioSource.time = 0;
            _audioSource.Play();
        }

        yield return null;
    }
	
	public void StopMusic ()
	{
		_audioSource.Stop ();
		// The zero volume stays until a later volume set or fade.
		_audioSource.volume = 0;
	}

    public void LowPass(bool enable)
    {
        // Turning low pass on clears end-game mode, so the 20% volume below is applied.
        if (enable)
            _isLowVolumeForEndGame = false;

        _isLowPass = enable;
        _lowPassFilter.enabled = enable;
        SetAudioSourcesVolume(Volume);
    }

    /// <summary>
    /// Enabling jumps to full volume, then fades to silence in 0.2 s. Disabling fades back over
    /// fadeTime, 12 s by default, and clears the flag only when that fade completes.
    /// </summary>
    public void LowVolumeForEndGame(bool enable, float fadeTime = 12f)
    {
        _audioSource.DOKill();
        if (enable)
        {
            _isLowVolumeForEndGame = true;
            _audioSource.volume = Volume * SCALE_FACTOR * musicScaleVolume;
            _audioSource.DOFade(Volume * SCALE_FACTOR * 0f, 0.2f);
        }
        else if (!enable && _audioSource.volume != Volume * SCALE_FACTOR * musicScaleVolume)
        {
            _audioSource.DOFade(Volume * SCALE_FACTOR * musicScaleVolume, fadeTime)
                .OnComplete(() =>
                {
                    _isLowVolumeForEndGame = false;
                });
        }
    }
}
