using System;
using UnityEngine;

/// <summary>
/// Design data of the tracks and cars, set in the inspector on GameManager_CS, and the player's progress,
/// which lives in DataInterface_CS.
/// </summary>
[Serializable]
public class DataManager_CS
{
    /// <summary>
    /// Integers saved per track or car ID under a key pattern; setting one can report the change.
    /// </summary>
    public class SavedInts
    {
        private readonly string _keyFormat;
        private readonly Action<int, int> _onChanged;

        public SavedInts(string keyFormat, Action<int, int> onChanged = null)
        {
            _keyFormat = keyFormat;
            _onChanged = onChanged;
        }

        public int this[int id]
        {
            get { return DataInterface_CS.GetInt(string.Format(_keyFormat, id)); }
            set
            {
                DataInterface_CS.SetInt(string.Format(_keyFormat, id), value);
                if (_onChanged != null) _onChanged(id, value);
            }
        }
    }

    private static readonly int[] PRICES = { 100, 150, 250, 400, 600, 850, 1150, 1500, 1900, 2400 };

    internal static readonly SavedInts EngineLevels = new SavedInts("car_{0}_engine");
    internal static readonly SavedInts StabilityLevels = new SavedInts("car_{0}_stability");
    internal static readonly SavedInts WheelsLevels = new SavedInts("car_{0}_wheels");
    internal static readonly SavedInts TractionLevels = new SavedInts("car_{0}_traction");

    public static bool Initialized { get; private set; }

    public TracksData_CS tracksData = new TracksData_CS();
    public CarData_CS carsData = new CarData_CS();

    /// <summary>
    /// Raised with the track and its new coin count.
    /// </summary>
    public event Action<int, int> OnCoinsChanged;

    private readonly SavedInts _coins;

    public DataManager_CS()
    {
        _coins = new SavedInts("track_{0}_coins", (track, coins) => { if (OnCoinsChanged != null) OnCoinsChanged(track, coins); });
    }

    public void Initialize()
    {
        Initialized = true;
    }

    /// <summary>
    /// Price of buying the level after the given one (levels run 0-9).
    /// </summary>
    public static int GetPriceByLevel(int level)
    {
        return PRICES[level];
    }

    public SavedInts Coins { get { return _coins; } }
    public SavedInts Engine { get { return EngineLevels; } }
    public SavedInts Stability { get { return StabilityLevels; } }
    public SavedInts Wheels { get { return WheelsLevels; } }
    public SavedInts Traction { get { return TractionLevels; } }

    public int LastTrackID
    {
        get { return DataInterface_CS.GetInt("LastTrackID"); }
        set { DataInterface_CS.SetInt("LastTrackID", value); }
    }

    public int LastCarID
    {
        get { return DataInterface_CS.GetInt("LastCarID"); }
        set { DataInterface_CS.SetInt("LastCarID", value); }
    }

    public int Difficulty
    {
        get { return DataInterface_CS.GetInt("Difficulty"); }
        set { DataInterface_CS.SetInt("Difficulty", value); }
    }

    public int SelectedTrackCoins { get { return Coins[LastTrackID]; } }

    public bool GameCompleted
    {
        get
        {
            for (int i = 0; i < tracksData.Length; i++)
            {
                if (!tracksData[i].Completed) return false;
            }
            return true;
        }
    }
}
