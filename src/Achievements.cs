/*
 * Tracks the game's achievements by storing each unlock as a boolean flag in DataInterface_CS and
 * reporting it through Unity's Social API. Awake installs Achievements_PC_CS as Social.Active, so
 * the Social.ReportProgress calls here reach that class. Start waits until the save data and
 * DataManager_CS are ready. It then re-reports the achievements that the stored data already earns
 * and stores once. Gameplay code calls the public static unlock methods directly; each one sets
 * the flag if needed and reports again.
 */
using UnityEngine;

public class Achievements : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Stays false during the startup replay. Achievements_PC_CS.ReportProgress reads it and skips
    /// StoreStats until it is true, so the replay ends in a single Store call.
    /// </summary>
    public static bool IsInitialized { get; private set; }

    #endregion

    #region Properties

    public static bool AirTimeUnlocked
    {
        get { return DataInterface_CS.GetBool("air_time"); }
        set { DataInterface_CS.SetBool("air_time", value); }
    }
    public static bool FrontflipsUnlocked
    {
        get { return DataInterface_CS.GetBool("frontflip"); }
        set { DataInterface_CS.SetBool("frontflip", value); }
    }
    public static bool BackflipsUnlocked
    {
        get { return DataInterface_CS.GetBool("backflip"); }
        set { DataInterface_CS.SetBool("backflip", value); }
    }

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        Social.Active = new Achievements_PC_CS();
    }

    private System.Collections.IEnumerator Start()
    {
        yield return null;

        yield return new WaitUntil(() => DataInterface_CS.IsReady && DataManager_CS.Initialized);

        CheckUnlockedAchievements();

        IsInitialized = true;
    }

    #endregion

    #region Methods

    private void CheckUnlockedAchievements()
    {
        TracksData_CS tracksData = G.DataManager.tracksData;
        CarData_CS carData = G.DataManager.carsData;

        // One index i walks both the track data and the car data, bounded by tracksData.Length;
        // each track with Completed set is reported.
        for (int i = 0; i < tracksData.Length; ++i)
        {
            if (tracksData[i].Completed) TrackCompleted(i);
            // A car qualifies only when all four stats exceed 5. For example, 6/6/6/6 reports
            // "upgrade_i", while 6/6/5/6 does not.
            if (carData[i].Engine > 5)
            {
                if (carData[i].Stability > 5)
                {
                    if (carData[i].Wheels > 5)
                    {
                        if (carData[i].Traction > 5) UpgradedToLevel7(i);
                    }
                }
            }
        }

        if (G.DataManager.GameCompleted) AllTracksCompleted();

        if (AirTimeUnlocked) AirTime();
        if (FrontflipsUnlocked) FrontFlips();
        if (BackflipsUnlocked) BackFlips();

        (Social.Active as Achievements_PC_CS).Store();
    }

    /// <summary>
    /// Sets the persisted flag only while it is still false, then reports at 100 every time. For
    /// example, id 3 uses key "track_3_unlocked" and achievement "track_3".
    /// </summary>
    public static void TrackCompleted(int id)
    {
        if (!IsTrackUnlocked(id)) SetTrackUnlocked(id, true);
        Social.ReportProgress("track_" + id, 100.0f, null);
    }

    public static bool IsTrackUnlocked(int id)
    {
        return DataInterface_CS.GetBool("track_" + id + "_unlocked");
    }

    private static void SetTrackUnlocked(int id, bool value)
    {
        DataInterface_CS.SetBool("track_" + id + "_unlocked", value);
    }

    public static void UpgradedToLevel7(int id)
    {
        if (!IsUpgradedToLevel7Unlocked(id)) SetUpgradedToLevel7Unlocked(id, true);
        Social.ReportProgress("upgrade_" + id, 100.0f, null);
    }

    public static bool IsUpgradedToLevel7Unlocked(int id)
    {
        return DataInterface_CS.GetBool("car_" + id + "_upgraded7_unlocked");
    }

    private static void SetUpgradedToLevel7Unlocked(int id, bool value)
    {
        DataInterface_CS.SetBool("car_" + id + "_upgraded7_unlocked", value);
    }

    public static void AllTracksCompleted()
    {
        Social.ReportProgress("all_tracks_completed", 100.0f, null);
    }

    public static void AirTime()
    {
        if (!AirTimeUnlocked) AirTimeUnlocked = true;
        Social.ReportProgress("air_time", 100.0f, null);
    }

    public static void FrontFlips()
    {
        if (!FrontflipsUnlocked) FrontflipsUnlocked = true;
        Social.ReportProgress("frontflip", 100.0f, null);
    }

    public static void BackFlips()
    {
        if (!BackflipsUnlocked) BackflipsUnlocked = true;
        Social.ReportProgress("backflip", 100.0f, null);
    }

    #endregion
}
