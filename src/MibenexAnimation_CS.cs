/*
 * Plays the intro video from the streaming assets folder. PlayVideo prepares the clip in a
 * coroutine, fires the ready callback and then starts playback. IsVideoPlayed turns true once
 * playback reaches the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using System;

public class MibenexAnimation_CS : MonoBehaviour, IMibenexAnimation_CS
{
    public bool IsVideoPlayed { get; private set; }

    private VideoPlayer _video;

    private void Awake()
    {
        _video = GetComponent<VideoPlayer>();
        _video.url = Application.streamingAssetsPath + "/mibenexstudiointrohigh.mp4";
        _video.loopPointReached += vp => IsVideoPlayed = true;
    }

    public void PlayVideo(Action videoReady)
    {
        // The coroutine is started by its name string, so this string must match PlayVideoRoutine.
        StartCoroutine("PlayVideoRoutine", videoReady);
    }

    private IEnumerator PlayVideoRoutine(Action videoReady)
    {
        _video.Prepare();
        // Play starts only after preparation finishes, so videoReady fires before the first frame
        // is shown.
        yield return new WaitUntil(() => _video.isPrepared);
        videoReady?.Invoke();
        _video.Play();
    }
}
