/*
 * Wraps the intro video behind a skip switch: callers start playback with PlayVideo and poll
 * IsVideoPlayed to learn when it has finished. The IMibenexAnimation_CS lookup runs once, in Start
 * or in the first PlayVideo call, whichever comes first.
 */
using UnityEngine;
using System;

public class MibenexAnimationController_CS : MonoBehaviour
{
    [SerializeField]
    private SwitchStartAnimation_CS _switchStartAnimation;
    [SerializeField]
    private GameObject _videoPlayer;
    [SerializeField]
    private GameObject _saveIconAlert;

    public bool IsVideoPlayed
    {
        get
        {
            // When skipping, reports the video as done so waiting callers move on at once. Before
            // Init finds a component, it reports false.
            if (_skip) { return true; }
            return _mibenexAnimation != null && _mibenexAnimation.IsVideoPlayed;
        }
    }

    private IMibenexAnimation_CS _mibenexAnimation;
    private bool _initialized;
    private bool _skip;

    private void Awake()
    {
        Destroy(_switchStartAnimation.gameObject);
    }

    private void Start()
    {
        if (!_initialized) { Init(); }
    }

    private void Init()
    {
        _initialized = true;
        if (_videoPlayer != null)
        {
            _mibenexAnimation = _videoPlayer.GetComponent<IMibenexAnimation_CS>();
        }
    }

    public void PlayVideo(Action videoReady)
    {
        // A skipped call returns without ever invoking videoReady.
        if (_skip) { return; }
        if (!_initialized) { Init(); }
        // Requires _videoPlayer to have been assigned with an IMibenexAnimation_CS component on
        // it.
        _mibenexAnimation.PlayVideo(videoReady);
    }

    public void SetSkip(bool skip)
    {
        _skip = skip;
    }
}
