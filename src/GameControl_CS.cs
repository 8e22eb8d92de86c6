using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The race controller, one per race scene on the GameObject "GameControl": it starts the race after
/// the countdown, opens the pause menu, keeps the race's totals (coins, distance, air time, flips,
/// waypoints), and ends the race at the finish line or when the car is destroyed.
/// </summary>
public class GameControl_CS : MonoBehaviour
{
    /// <summary>
    /// A point of the track (in the same units as the distance the car reports) that pays coins when
    /// passed.
    /// </summary>
    [Serializable]
    public class Waypoint
    {
        public float distance;
        public int coins;
    }

    public static GameControl_CS Instance { get; private set; }

    /// <summary>
    /// Air time, in the HUD's half-speed seconds, from which a jump shows its air time and counts.
    /// </summary>
    private const float MIN_AIR_TIME = 0.5f;
    /// <summary>
    /// The bomb goes off 4 real seconds after the fuel runs out; the skull fills over twice the time
    /// it is given, in the race's scaled time, so it is full as the car explodes.
    /// </summary>
    private const float SKULL_FILL_TIME = 4f * G.TIME_SCALE / 2f;
    private const float FINISH_PANEL_DELAY = 2f;

    [SerializeField]
    private Waypoint[] _waypoints = new Waypoint[0];

    private CarBomb_CS _bomb;
    private CarBombSoundDeactivator_CS _bombSound;
    private int _trackID;
    private float _timeScale = 1f;
    private int _nextWaypoint;
    private bool _countingDown;

    private int _coins;
    private int _distance;
    private int _bestDistance;
    private bool _recordShown;
    private float _airTime;
    private float _totalAirTime;
    private int _frontFlips;
    private int _backFlips;
    private int _totalFrontFlips;
    private int _totalBackFlips;

    public Vehicle_CS Car { get; private set; }
    public bool IsGameEnded { get; private set; }
    public bool IsPaused { get; private set; }
    public bool IsDestroyed { get; private set; }
    public bool IsFirstRun { get; private set; }
    public bool IsShowingFinish { get; private set; }
    public bool IsStarted { get; private set; }
    private float _startTime;

    /// <summary>
    /// The scaled time of GO; until then the current time, so the race clock reads 0.
    /// </summary>
    public float StartTime { get { return IsStarted ? _startTime : Time.time; } }

    /// <summary>
    /// Seconds left on the car's bomb timer (0-30).
    /// </summary>
    public float Fuel { get { return _bomb.GetTimer(); } }

    /// <summary>
    /// Race time as the HUD shows it: half the scaled time since GO, since the race runs at double speed.
    /// </summary>
    public float RaceTime { get { return (Time.time - StartTime) / G.TIME_SCALE; } }

    private void Awake()
    {
        Instance = this;
        Car = FindObjectOfType<Vehicle_CS>();
        _bomb = Car.GetComponentInChildren<CarBomb_CS>();
        _bombSound = _bomb.GetComponent<CarBombSoundDeactivator_CS>();
        _trackID = G.DataManager.LastTrackID;
        _bestDistance = G.DataManager.tracksData[_trackID].BestDistance;
        IsFirstRun = _bestDistance == 0;
    }

    private void Start()
    {
        G.MusicManager.PlayMusic(_trackID);
        if (G.DataManager.Difficulty == 0) G.Analytics.EasyLevelStarted(_trackID);
        else G.Analytics.HardLevelStarted(_trackID);
        G.InGameUI.GetProgressBar().SetWaypoint(NextWaypointDistance());
    }

    private void LateUpdate()
    {
        // The HUD turns the player on once the first-game controls panel, if any, is closed; the
        // car is held until the countdown says GO. Held here, in the frame the player was turned on,
        // so the car never reads a throttle before GO.
        if (_countingDown || IsGameEnded || !G.Player.isPlaying) return;
        _countingDown = true;
        G.Player.isPlaying = false;
        G.InGameUI.CountDown(OnGo);
    }

    private void OnGo()
    {
        IsStarted = true;
        _startTime = Time.time;
        _timeScale = G.TIME_SCALE;
        if (!IsPaused) Time.timeScale = _timeScale;
        G.Player.isPlaying = true;
        // The bomb ticks from GO, pausing with the game.
        _bombSound.setWorking(true);
    }

    private void Update()
    {
        if (IsGameEnded) return;

        if (G.PlayerUI.isPlaying && G.PlayerUI.GetButtonDown("Pausa")) OpenPauseMenu();

        HUD_KamikazeIndicator_CS skull = G.InGameUI.GetKamikazeIndicator();
        if (Fuel <= 0f) skull.ShowSkull(SKULL_FILL_TIME);
        else if (skull.IsShowing) skull.HideSkull();
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    #region Pause

    /// <summary>
    /// Pauses the race and opens the pause menu, as the Pausa button does: only between GO and the
    /// end, and not while already paused.
    /// </summary>
    public void OpenPauseMenu()
    {
        if (IsPaused || !IsStarted || IsGameEnded) return;
        Pause(true);
        G.InGameUI.ShowPanel(PanelType.Pause);
    }

    /// <summary>
    /// Stops time, pauses the sounds and muffles the music, or brings them back. Ignored once the race
    /// has ended.
    /// </summary>
    public void Pause(bool pause)
    {
        if (IsGameEnded) return;

        IsPaused = pause;
        Time.timeScale = pause ? 0f : _timeScale;
        G.SFXManager.Pause(pause);
        G.MusicManager.LowPass(pause);
    }

    #endregion

    #region Totals

    public void AddCoins(int coins)
    {
        _coins += coins;
        G.DataManager.Coins[_trackID] += coins;
    }

    /// <summary>
    /// The furthest distance reached; passing the saved best shows the new record once, and passing a
    /// waypoint pays its coins.
    /// </summary>
    public void SetDinstance(int distance)
    {
        _distance = distance;

        if (!IsFirstRun && !_recordShown && _distance > _bestDistance)
        {
            _recordShown = true;
            G.InGameUI.GetMessagesController().NewRecord();
        }

        while (_nextWaypoint < _waypoints.Length && _distance >= _waypoints[_nextWaypoint].distance)
        {
            int coins = _waypoints[_nextWaypoint].coins;
            _nextWaypoint++;
            // The reward's count-up starts before the coins change, so the HUD counts from the old total.
            G.InGameUI.Reward(coins);
            AddCoins(coins);
            G.SFXManager.Waypoint();
            G.InGameUI.GetProgressBar().SetWaypoint(NextWaypointDistance());
        }
    }

    private float NextWaypointDistance()
    {
        // Past the last waypoint the marker goes to the end of the bar, which hides it.
        return _nextWaypoint < _waypoints.Length ? _waypoints[_nextWaypoint].distance : float.MaxValue;
    }

    public void AddAirTime(float time)
    {
        _airTime += time;
        if (_airTime < MIN_AIR_TIME) return;

        // A jump counts whole once it is long enough, as its message shows it.
        _totalAirTime += _airTime - time < MIN_AIR_TIME ? _airTime : time;
        G.InGameUI.GetMessagesController().AddAirTime(_airTime);
        if (!Achievements.AirTimeUnlocked) Achievements.AirTime();
    }

    public void ResetAirTime()
    {
        if (_airTime >= MIN_AIR_TIME) G.InGameUI.GetMessagesController().StopAirTime();
        _airTime = 0f;
    }

    public void AddAFrontFlip()
    {
        _frontFlips++;
        _totalFrontFlips++;
        G.InGameUI.GetMessagesController().AddFrontflips(_frontFlips);
        if (!Achievements.FrontflipsUnlocked) Achievements.FrontFlips();
    }

    public void AddABackFlip()
    {
        _backFlips++;
        _totalBackFlips++;
        G.InGameUI.GetMessagesController().AddBackFlip(_backFlips);
        if (!Achievements.BackflipsUnlocked) Achievements.BackFlips();
    }

    /// <summary>
    /// The flips of one jump; the totals of the race stay.
    /// </summary>
    public void ResetFlips()
    {
        _frontFlips = 0;
        _backFlips = 0;
    }

    #endregion

    #region End of the race

    /// <summary>
    /// The car crossed the finish line: the track is completed and its records saved, then the results
    /// show.
    /// </summary>
    public void Finished()
    {
        if (IsGameEnded) return;
        EndRace();

        TrackInfo track = G.DataManager.tracksData[_trackID];
        float time = RaceTime;
        track.Completed = true;
        if (track.BestTime <= 0f || time < track.BestTime) track.BestTime = time;

        Achievements.TrackCompleted(_trackID);
        if (G.DataManager.Difficulty == 0) G.Analytics.EasyLevelCompleted(_trackID);
        else G.Analytics.HardLevelCompleted(_trackID);
        if (G.DataManager.GameCompleted)
        {
            Achievements.AllTracksCompleted();
            G.Analytics.GameCompleted();
        }

        StartCoroutine(ShowResults(time));
    }

    /// <summary>
    /// The bomb went off (timer out, a hazard or a wrong trigger): the car breaks and the results show
    /// as "Game Over". Only the first call counts, and none after the finish.
    /// </summary>
    public void DestroyFromBomb()
    {
        if (IsGameEnded) return;
        IsDestroyed = true;
        EndRace();

        CarControl carControl = FindObjectOfType<CarControl>();
        if (carControl != null) carControl.DestroyFromBomb();
        G.SFXManager.explode();
        G.SFXManager.GameOver();
        G.InGameUI.GetKamikazeIndicator().Kamikaze();

        StartCoroutine(ShowResults(RaceTime));
    }

    private void EndRace()
    {
        IsGameEnded = true;
        IsShowingFinish = true;
        G.InGameUI.StopCountDown();
        _bombSound.setWorking(false);
        _bombSound.GetComponent<AudioSource>().Stop();

        TrackInfo track = G.DataManager.tracksData[_trackID];
        if (_distance > track.BestDistance) track.BestDistance = _distance;

        StormManager_CS storm = FindObjectOfType<StormManager_CS>();
        if (storm != null) storm.StopStorm();
        CloudsActivator_CS clouds = FindObjectOfType<CloudsActivator_CS>();
        if (clouds != null) clouds.stop();
    }

    private IEnumerator ShowResults(float time)
    {
        yield return new WaitForSecondsRealtime(FINISH_PANEL_DELAY);

        PanelsController_CS panels = G.InGameUI.GetComponent<PanelsController_CS>();
        FinishPanel_CS finish = (FinishPanel_CS)panels.GetPanel(PanelType.Finish);
        finish.SetStats(_distance, _coins, (int)_totalAirTime, _totalFrontFlips, _totalBackFlips, time, G.DataManager.Coins[_trackID]);
        panels.ShowPanel(PanelType.Finish);
    }

    /// <summary>
    /// Leaves the race for the start UI scene.
    /// </summary>
    public void ExitClicked()
    {
        G.SFXManager.StopSFX();
        G.GameManager.LoadLevel(BuildScene.StartUI);
    }

    /// <summary>
    /// Receiver of RocketOff_CS's message; the car of this game has no rocket to stop.
    /// </summary>
    public void StopRocket()
    {
    }

    #endregion
}
