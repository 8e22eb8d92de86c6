using UnityEngine;

/// <summary>
/// A sound on this object's AudioSource, registered with SFXManager so it follows the SFX volume and the
/// pause state; SFXManager.StopSFX removes it through Destroy.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SFX_Element_CS : MonoBehaviour
{
    private AudioSource _source;

    private void Awake()
    {
        _source = GetComponent<AudioSource>();
        G.SFXManager.AddListener(this);
    }

    public void Play()
    {
        _source.Play();
    }

    public void Stop()
    {
        _source.Stop();
    }

    public void SetVolume(float volume)
    {
        _source.volume = volume;
    }

    public void Pause(bool pause)
    {
        if (pause) _source.Pause();
        else _source.UnPause();
    }

    /// <summary>
    /// Stops the sound and removes this element; the object it sits on stays.
    /// </summary>
    public void Destroy()
    {
        _source.Stop();
        Destroy(this);
    }
}
