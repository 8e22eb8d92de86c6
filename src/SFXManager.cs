/*
 * Keeps a single persistent sound manager: the first instance survives scene loads and adds shared
 * UI, game and power-up sources to itself, while later copies destroy themselves. Sounds play as
 * one-shots on the shared sources or, when asked, on new sources kept in the UI and game lists.
 * Those lists, plus registered SFX elements, are what volume changes, Pause and StopSFX reach. The
 * volume setting is stored through DataInterface_CS and defaults to 1, and StopSFX blocks game
 * sounds until OnSceneLoaded clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SFXManager : MonoBehaviour {


    #region Variables
    [Header ("UI SFX")]
	[SerializeField] private AudioClip _UI_Navigation;
	[SerializeField] private AudioClip _UI_Confirm;
	[SerializeField] private AudioClip _UI_Cancel;
	[SerializeField] private AudioClip _UI_Drop;
	[SerializeField] private AudioClip _UI_CarMoving;
    [SerializeField] private AudioClip boxesFallClip;
    [SerializeField] private AudioClip bossPresentationSound;
    [SerializeField] private AudioClip countdownClip;
    [SerializeField] private AudioClip countdownGoClip;
    public AudioClip pauseSound;
    [SerializeField] private AudioClip gasolineDanger;
    /// <summary>
    /// This looping warning source is made on the first GasolineDangerStart and kept in the game
    /// list, where volume changes give it the reduced level.
    /// </summary>
    private AudioSource gasolineSource;


    [Header ("GAME SFX")]
	[SerializeField] private AudioClip explosion;	
	private const int SCALE_FACTOR = 1;
	/// <summary>
	/// Warning level relative to the setting; a setting of 0.5 gives 0.2.
	/// </summary>
	private const float GASOLINE_LEVEL = 0.4f;
	private AudioSource _UI_audioSource;
	private AudioSource _game_audioSource;
	private AudioSource _powerUpAudioSource;
	
	private bool _areGameSFX_Stopped;

	// Old

	public AudioClip coinSound;
	public AudioClip powerupSound;
	public AudioClip kaChingSound;
	public AudioClip splatSound;
	public AudioClip fanfareSound;
	public AudioClip gameOverSound;
	public AudioClip zombieImpactSound;
	public AudioClip jumpSound;
	public AudioClip spongeSound;
	public AudioClip waypointClip;

	/// <summary>
	/// Per-sound sources are kept so that volume, Pause and StopSFX can reach them; destroyed
	/// entries read as null.
	/// </summary>
	private List<AudioSource> _otherUISFXAudioSources = new List<AudioSource>();
	private List<AudioSource> _otherGameSFXAudioSources = new List<AudioSource>();
	private List<SFX_Element_CS> _sfxAudios = new List<SFX_Element_CS>();


    /// <summary>
    /// The getter writes 1 to storage when no value exists, so the first read also seeds the
    /// setting; the setter updates live sources before storing.
    /// </summary>
    public float Volume 
    {
        get 
        {
            if (DataInterface_CS.Haskey("SFX_Volume"))
                return DataInterface_CS.GetFloat("SFX_Volume");
            else
            {
                DataInterface_CS.SetFloat("SFX_Volume", 1);
                return 1;
            }
        }
        set 
        {
            SetAudioSourcesVolume(value);
            DataInterface_CS.SetFloat("SFX_Volume", value);
        }
    }
	public static SFXManager Instance {get; private set;}
	public static SFXManager instance;
	bool sounds = true;

	//For sfx : gear crash

	bool gearsChrash;

	bool gameoverLaunched;
    #endregion

    /// <summary>
    /// Any later copy destroys itself at once and returns before Initialize, so it neither
    /// subscribes nor adds sources.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        Initialize();
    }

    void Initialize()
    {

        // OnSceneLoaded then runs each time that event fires, resetting the stop flag and dropping
        // null elements.
        G.GameManager.OnSceneLoaded += OnSceneLoaded;

        _UI_audioSource = gameObject.AddComponent<AudioSource>();
        _game_audioSource = gameObject.AddComponent<AudioSource>();
        _powerUpAudioSource = gameObject.AddComponent<AudioSource>();
        // The clip is set only here; PowerupGetRoutine rewinds it and plays it again.
        _powerUpAudioSource.clip = powerupSound;

        SetAudioSourcesVolume(Volume);
    }

    /// <summary>
    /// Applies v to every tracked source, the gasoline warning at its own level; DOKill first stops
    /// any running fade so it cannot overwrite the new volume afterwards.
    /// </summary>
    void SetAudioSourcesVolume(float v)
    {
        _UI_audioSource.volume = v * SCALE_FACTOR;
        _game_audioSource.volume = v * SCALE_FACTOR;
        _powerUpAudioSource.volume = v * SCALE_FACTOR;

        foreach (SFX_Element_CS s in _sfxAudios)
            if(s != null)
                s.SetVolume(v * SCALE_FACTOR);

        foreach (AudioSource a in _otherGameSFXAudioSources)
        {
            if(a != null)
            {
                a.DOKill();
                a.volume = v * SCALE_FACTOR * (a == gasolineSource ? GASOLINE_LEVEL : 1);
            }
        }

        foreach (AudioSource a in _otherUISFXAudioSources)
        {
            if(a != null)
            {
                a.DOKill();
                a.volume = v * SCALE_FACTOR;
            }
        }
    }

    public float GetScaledVolume()
    {
        return Volume * SCALE_FACTOR;
    }

    void OnSceneLoaded()
    {
        _areGameSFX_Stopped = false;
        //Remove null audios from list:
        _sfxAudios.RemoveAll( delegate (SFX_Element_CS item) { return (item == null); });

    }

    /// <summary>
    /// Null is ignored and duplicates are not checked; the element gets the current level
    /// immediately.
    /// </summary>
    public void AddListener(SFX_Element_CS sfxElement)
    {
        if(sfxElement != null)
        {
            _sfxAudios.Add(sfxElement);
            sfxElement.SetVolume(Volume * SCALE_FACTOR);
        }
    }

	/// <summary>
	/// With newAudioSource, plays on a new component that is added to the UI list and returned.
	/// Otherwise it one-shots on the shared UI source at the setting times recVolume, so 0.5 × 0.4
	/// = 0.2. Every caller here takes the shared path.
	/// </summary>
	AudioSource PlayUISfx(AudioClip aClip, float recVolume, bool newAudioSource = false)
    {
        if (newAudioSource)
        {
            AudioSource a = gameObject.AddComponent<AudioSource>();
            a.volume = Volume * SCALE_FACTOR * recVolume;
            a.clip = aClip;
            a.Play();
            _otherUISFXAudioSources.Add(a);

            return a;
        }
        else
        {
			_UI_audioSource.PlayOneShot (aClip,  Volume * recVolume * SCALE_FACTOR);

            return _UI_audioSource;
        }
	}

    /// <summary>
    /// Works like PlayUISfx for game sounds, but returns null while StopSFX is in effect.
    /// </summary>
    AudioSource PlayGameSfx(AudioClip aClip, float recVolume, bool newAudioSource = false)
    {
        if(_areGameSFX_Stopped)
        {
            return null;
        }

        if (newAudioSource)
        {
            AudioSource a = gameObject.AddComponent<AudioSource>();
            a.volume = Volume * SCALE_FACTOR * recVolume;
            a.clip = aClip;
            a.Play();
            _otherGameSFXAudioSources.Add(a);

            return a;
        }
        else
        {
			_game_audioSource.PlayOneShot (aClip, Volume * recVolume * SCALE_FACTOR);

            return _game_audioSource;
        }
	}

    /// <summary>
    /// Each tracked source fades to 0 over 1 s and is then destroyed. The loops run over ToArray
    /// copies and the lists are cleared at once, so fading sources no longer get volume or Pause
    /// calls. Elements get Destroy but stay in _sfxAudios, because OnSceneLoaded removes only null
    /// entries.
    /// </summary>
    public void StopSFX()
    {
        _areGameSFX_Stopped = true;
        _powerUpAudioSource.Stop();

		foreach (AudioSource a in _otherUISFXAudioSources.ToArray ()) {
			if (a != null) {
				a.DOKill ();
                // Destroys only the AudioSource component, not the manager object.
                a.DOFade(0, 1.0f).OnComplete(delegate { Destroy(a);});
			}
		}
		_otherUISFXAudioSources.Clear ();

		foreach (AudioSource a in _otherGameSFXAudioSources.ToArray ()) {
			if (a != null) {
                a.DOKill ();
                a.DOFade (0, 1.0f).OnComplete (delegate { Destroy (a); });	
            }
        }
		_otherGameSFXAudioSources.Clear ();

        foreach(SFX_Element_CS s in _sfxAudios)
        {
            s.Destroy();
        }

        // The warning source is in the game list, so this stops it at once instead of letting it
        // fade out.
        GasolineDangerStop();
    }

	//UI 

	public void UI_Navigation()
	{
       PlayUISfx( _UI_Navigation, 1);
	}

	public void UI_Confirm()
	{
        PlayUISfx( _UI_Confirm, 1);
	}


	public void UI_Buy()
	{
        PlayUISfx( kaChingSound, 1 );
	}


	public void UI_Cancel()
	{
        PlayUISfx( _UI_Cancel, 1);
	}

	public void UI_Drop()
	{
        PlayUISfx(_UI_Drop, 0.5f);
	}

    public void BossPresentation()
    {
        PlayUISfx(bossPresentationSound, 1f );
    }

    public void UI_CarMoving()
    {
        PlayUISfx(_UI_CarMoving, 0.12f);
    }

	//GAME

	public void Coin()
	{  
		// Coin, boxes and countdown sounds use the UI path, so StopSFX does not block them.
		PlayUISfx(coinSound, 0.4f);
	}

    public void BoxesFall()
    {
        PlayUISfx(boxesFallClip, 0.8f );
    }

    public void Countdown()
    {
        PlayUISfx(countdownClip, 0.3f );
    }

    public void CountdownGo()
    {
        PlayUISfx(countdownGoClip, 0.6f );
    }

	public void explode(){
        PlayGameSfx( explosion, 1);
	}

	public void crashReset()
	{
		gearsChrash = true;
	}

    public void jump()
    {
        PlayGameSfx(jumpSound, 1.1f);
    }

	/// <summary>
	/// Restarting the coroutine by name ends any earlier run, so a quick second pickup replays the
	/// clip from 0 and restarts the 2 s wait.
	/// </summary>
	public void PowerupGet()
	{
        StopCoroutine("PowerupGetRoutine");
        StartCoroutine("PowerupGetRoutine");
	}

    IEnumerator PowerupGetRoutine()
    {
        _powerUpAudioSource.time = 0;
        _powerUpAudioSource.Play ();

		// LowVolumeForEndGame is called with true, and with false 2 s later, only when Volume is
		// above 0 and MusicManager's Volume exceeds it by at most 0.6. With music at 1.0, sfx at
		// 0.5 passes and sfx at 0.3 does not.
		if (Volume > 0 && (G.MusicManager.Volume - Volume <= 0.6f)) 
		{
			G.MusicManager.LowVolumeForEndGame (true, 12);
			yield return new WaitForSeconds (2f);
			G.MusicManager.LowVolumeForEndGame (false, 5);
		}
	}
		

  public void Waypoint()
  {
     StopCoroutine("PowerupGetRoutine");
     StartCoroutine("PowerupGetRoutine");
  }

	public void splat()
	{
       PlayGameSfx( splatSound, 1);
	}

	public void Fanfare()
	{
		StopCoroutine ("FanfareRoutine");
        StartCoroutine("FanfareRoutine", fanfareSound);
	}

	/// <summary>
	/// Shares FanfareRoutine with Fanfare, so each one cancels a running other.
	/// </summary>
	public void GameOver()
	{
        StopCoroutine("FanfareRoutine");
        StartCoroutine("FanfareRoutine", gameOverSound);
    }
	
    IEnumerator FanfareRoutine(AudioClip clip)
    {
        G.MusicManager.LowVolumeForEndGame(true, 12);
        PlayUISfx(clip, 0.8f);
        // Nothing follows the wait, so LowVolumeForEndGame is never called with false here.
        yield return new WaitForSeconds(9.8f);
    }

    /// <summary>
    /// Each call resets the level to 40% of the setting and restarts the clip.
    /// </summary>
    public void GasolineDangerStart()
    {
        
        // Destroyed components compare equal to null, so after StopSFX removes the source a new
        // one is made and added to the game list again.
        if (gasolineSource == null)
        {
            gasolineSource = gameObject.AddComponent<AudioSource>();
            gasolineSource.loop = true;
            gasolineSource.clip = gasolineDanger;

            _otherGameSFXAudioSources.Add(gasolineSource);
        }
        
        gasolineSource.volume = Volume * SCALE_FACTOR * GASOLINE_LEVEL;
        gasolineSource.Play();
    }

    public void GasolineDangerStop()
    {
        if (gasolineSource != null)
            gasolineSource.Stop();
    }


    /// <summary>
    /// Shared sources are stopped rather than paused and are not resumed later. The pause sound
    /// plays after those Stop calls so that it is not cut off. List sources and elements pause and
    /// resume.
    /// </summary>
    public void Pause(bool pause)
    {
        if (pause)
        {
            _UI_audioSource.Stop ();
            _game_audioSource.Stop ();
            if (_powerUpAudioSource != null)
                _powerUpAudioSource.Stop();

            PlayUISfx(pauseSound, 0.3f);

            foreach (AudioSource a in _otherUISFXAudioSources)
            {
                a.Pause ();
            }
            foreach (AudioSource a in _otherGameSFXAudioSources)
            {
                a.Pause ();
            }
        }
        else
        {
            foreach (AudioSource a in _otherUISFXAudioSources)
            {
                a.UnPause ();
            }
            foreach (AudioSource a in _otherGameSFXAudioSources)
            {
                a.UnPause ();
            }
        }
        foreach (SFX_Element_CS s in _sfxAudios)
        {
            s.Pause(pause);
        }
    }

	public void zombieImpact()
	{   
		PlayGameSfx(zombieImpactSound,1);
	}

	public void sponge()
	{
		PlayGameSfx(spongeSound,1);
	}

}
