/*
 * Draws the level progress bar. Each marker is placed by the fraction of the track's x span
 * between the "Start" and "Finish" tagged objects. Awake measures the track, places the
 * best-distance marker, and clones one fuel marker per TimerAdd_CS sorted by x. Each frame, Update
 * finds the vehicle if needed, moves the player marker, and recolours the fuel markers. OnTake
 * reacts to a fuel pickup through the event each fuel raises. The static extensions do the
 * anchoring and tweening of the marker RectTransforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ProgressBar_CS : MonoBehaviour, IComparer<TimerAdd_CS>
{
    /// <summary>
    /// World x distance behind the player within which a passed fuel still blinks. Past it, the
    /// fuel marker is hidden.
    /// </summary>
    private float _lostFuelMaxDistance = 300;

    [Header("Indicators")]
    [SerializeField]
    private RectTransform _playerIndicator;
    [SerializeField]
    private RectTransform _fuelIndicator;
    [SerializeField]
    private RectTransform _bestIndicator;
    [SerializeField]
    private RectTransform _waypointIndicator;


    private Transform _start;
    private Transform _end;
    private Transform _player;
    private TimerAdd_CS[] _fuels;
    private RectTransform[] _fuelsIndicators;
    private bool[] _blinking;
    private bool[] _taken;
    private float _trackLength;

    private int _trackID;

    void Awake()
    {
        _start = GameObject.FindWithTag("Start").transform;
        _end = GameObject.FindWithTag("Finish").transform;
        // Only x is measured, and Finish is assumed to be right of Start. For example, Start at 0
        // and Finish at 1000 give length 1000.
        _trackLength = _end.position.x - _start.position.x;

        _playerIndicator.SetIndicator(0);
        _trackID = G.DataManager.LastTrackID;
        // The best-distance marker is shown only when a previous run of an unfinished track
        // exists. BestDistance 400 on a 1000 track anchors it at 0.4.
        if (G.GameControl.IsFirstRun || G.DataManager.tracksData[_trackID].Completed)
        {
            _bestIndicator.gameObject.SetActive(false);
        }
        else
        {
            _bestIndicator.SetIndicator(G.DataManager.tracksData[G.DataManager.LastTrackID].BestDistance / _trackLength);
        }
        InitializeFuels();
        // Moved last among their siblings so these markers draw after earlier siblings, such as
        // fuel markers cloned into a shared parent.
        _bestIndicator.SetAsLastSibling();
        _playerIndicator.SetAsLastSibling();

    }

    void InitializeFuels()
    {
        _fuels = FindObjectsOfType<TimerAdd_CS>();
        // Sorting by x ascending makes array index match track order. SetFuels depends on this to
        // find the first fuel ahead.
        Array.Sort(_fuels, Compare);
        _fuelsIndicators = new RectTransform[_fuels.Length];
        _blinking = new bool[_fuels.Length];
        _taken = new bool[_fuels.Length];
        for (int i = 0; i < _fuels.Length; i++)
        {
            _fuels[i].OnTake += OnTake;

            _fuelsIndicators[i] = Instantiate(_fuelIndicator, _fuelIndicator.parent);
            // A fuel at x 250 on a track from 0 to 1000 gets the anchor 0.25.
            float newPosition = (_fuels[i].transform.position.x - _start.position.x) / _trackLength;
            _fuelsIndicators[i].SetIndicator(newPosition);
            _fuelsIndicators[i].DeactivateFuel();
        }
        // The template is hidden once cloned. Only the clones are shown.
        _fuelIndicator.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (G.GameControl.IsGameEnded)
        {
            return;
        }
       

        SetPlayer();
        SetFuels();
    }

    private void SetPlayer()
    {
        // The vehicle may spawn after Awake. It is searched for each frame until found, and the
        // marker first moves on the frame after that.
        if (_player == null)
        {
            Vehicle_CS _vehicle = FindObjectOfType<Vehicle_CS>();
            if (_vehicle)
            {
                _player = _vehicle.transform;
            }
            return;
        }

        float newPosition = Mathf.Clamp((_player.position.x - _start.position.x) / _trackLength, 0, 1);
        _playerIndicator.SetIndicator(newPosition);
    }
    /// <summary>
    /// Walks fuels in track order. Passed fuels blink while within 300 units and are hidden beyond
    /// that. The first fuel ahead is shown solid, and all later ones are hidden. With the player at
    /// 500 and fuels at 100, 300, 700 and 900: 100 is hidden, 300 blinks, 700 is solid, 900 is
    /// hidden.
    /// </summary>
    void SetFuels()
    {
        if (_player == null) return;
        bool fuelAvailable = false;
        for (int i = 0; i < _fuels.Length; i++)
        {
            if (_fuels[i] == null)
            {
                continue;
            }

            if (fuelAvailable)
            {
                _fuelsIndicators[i].DeactivateFuel();
                continue;
            }

            if (_fuels[i].transform.position.x < _player.position.x)
            {
                if (_player.position.x - _fuels[i].transform.position.x < _lostFuelMaxDistance)
                {
                    // The blink flag is never cleared, so a fuel that blinked and later fell out
                    // of range stays hidden rather than blinking again.
                    if (!_blinking[i] && !_taken[i])
                    {
                        _blinking[i] = true;
                        _fuelsIndicators[i].BlinkFuel();
                    }
                }
                else
                {
                    _fuelsIndicators[i].DeactivateFuel();
                }
                continue;
            }

            if (_fuels[i].transform.position.x > _player.position.x)
            {
                _fuelsIndicators[i].ActivateFuel();
                fuelAvailable = true;
            }

        }
    }

    /// <summary>
    /// Distance is taken as already measured from the start. Reaching the end (fraction close to 1)
    /// hides the waypoint marker, and nothing here shows it again.
    /// </summary>
    public void SetWaypoint(float distance)
    {
        float result = Mathf.Clamp(distance / _trackLength, 0, 1);
        if (Mathf.Approximately(result, 1))
        {
            _waypointIndicator.gameObject.SetActive(false);
            return;
        }

        _waypointIndicator.SetIndicator(result);
    }

    /// <summary>
    /// Finds the marker by identity with a linear scan and plays the taken animation on the first
    /// match only.
    /// </summary>
    private void OnTake(TimerAdd_CS fuel)
    {
        for (int i = 0; i < _fuels.Length; i++)
        {
            if (_fuels[i].Equals(fuel))
            {
                _fuelsIndicators[i].FuelTaken();
                return;
            }
        }
    }

    /// <summary>
    /// Orders fuels by world x ascending. Equal x returns 0, so their relative order after
    /// Array.Sort is unspecified.
    /// </summary>
    public int Compare(TimerAdd_CS x, TimerAdd_CS y)
    {
        if (x.transform.position.x < y.transform.position.x)
        {
            return -1;
        }

        if (x.transform.position.x > y.transform.position.x)
        {
            return 1;
        }
        return 0;
    }
}

public static class ProgressBarExtensions
{
    /// <summary>
    /// Both x anchors are set to the same fraction and the offset is zeroed, so the marker sits at
    /// that proportion of the parent's width. Only the y anchors are kept.
    /// </summary>
    public static void SetIndicator(this RectTransform indicator, float position)
    {
        indicator.anchorMin = new Vector2(position, indicator.anchorMin.y);
        indicator.anchorMax = new Vector2(position, indicator.anchorMax.y);
        indicator.anchoredPosition = Vector2.zero;

    }

    public static void BlinkFuel(this RectTransform indicator)
    {
        UnityEngine.UI.Image image = indicator.GetComponentInChildren<UnityEngine.UI.Image>();
        image.color = new Color(1, 1, 1, 0);
        // Loops forever. It stops only when ActivateFuel or DeactivateFuel kills the image's
        // tweens.
        image.DOFade(1, .5f).SetEase(Ease.InQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public static void ActivateFuel(this RectTransform indicator)
    {
        UnityEngine.UI.Image image = indicator.GetComponentInChildren<UnityEngine.UI.Image>();
        image.DOKill(false);
        image.color = Color.white;
    }
    public static void DeactivateFuel(this RectTransform indicator)
    {
        UnityEngine.UI.Image image = indicator.GetComponentInChildren<UnityEngine.UI.Image>();
        image.DOKill(false);
        image.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Kills tweens on the RectTransform, not the image, so a running blink keeps going until the
    /// completion callback kills it. Six yoyo loops of 0.3 s give three pulses to 1.3 scale over
    /// 1.8 s and end at the starting scale, after which the image is made invisible.
    /// </summary>
    public static void FuelTaken(this RectTransform indicator)
    {
        indicator.DOKill(false);
        indicator.DOScale(Vector3.one * 1.3f, .3f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
        {
            UnityEngine.UI.Image image = indicator.GetComponentInChildren<UnityEngine.UI.Image>();
            image.DOKill(false);
            image.color = new Color(1, 1, 1, 0);
        });
    }
}
