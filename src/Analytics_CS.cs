/*
 * Persistent singleton that sends Unity Analytics custom events for game start, level starts and
 * completions per difficulty, and game completion. Each milestone method checks a boolean flag in
 * DataInterface_CS, so its event goes out at most once while that flag stays set. The flag is
 * written before the event is sent. A true _disabled short-circuits every method.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Analytics_CS : MonoBehaviour
{
    #region Properties

    public static Analytics_CS Instance { get; private set; }

    #endregion

    #region Variables

    bool _disabled;

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// The first instance survives scene loads and later copies are destroyed immediately, so
    /// G.Analytics resolves to the first one.
    /// </summary>
    private void Awake()
    {
        //  Singleton with persistence
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    private void Start()
    {
        if (_disabled) return;

        string platform = "NotDefined";
        // The second assignment overrides the first, so the event sent is "GameStarted_Steam".
        platform = "Steam";
        
        Analytics.CustomEvent("GameStarted_" + platform);
    }

    #endregion

    #region Methods

    public void EasyLevelStarted(int levelID)
    {
        if (_disabled) return;

        // For example, levelID 4 checks flag "EasyLevelStarted_Analytics_4"; when it is false, the
        // flag is set and event "EasyLevelStarted_4" is sent, and later calls for 4 send nothing.
        // The three other level methods follow this pattern with their own prefixes.
        if (!DataInterface_CS.GetBool("EasyLevelStarted_Analytics_" + levelID))
        {
            DataInterface_CS.SetBool("EasyLevelStarted_Analytics_" + levelID, true);
            Analytics.CustomEvent("EasyLevelStarted_" + levelID);
        }
    }

    public void HardLevelStarted(int levelID)
    {
        if (_disabled) return;

        if (!DataInterface_CS.GetBool("HardLevelStarted_Analytics_" + levelID))
        {
            DataInterface_CS.SetBool("HardLevelStarted_Analytics_" + levelID, true);
            Analytics.CustomEvent("HardLevelStarted_" + levelID);
        }
    }

    public void EasyLevelCompleted(int levelID)
    {
        if (_disabled) return;

        if (!DataInterface_CS.GetBool("EasyLevelCompleted_Analytics_" + levelID))
        {
            DataInterface_CS.SetBool("EasyLevelCompleted_Analytics_" + levelID, true);
            Analytics.CustomEvent("EasyLevelCompleted_" + levelID);
        }
    }

    public void HardLevelCompleted(int levelID)
    {
        if (_disabled) return;

        if (!DataInterface_CS.GetBool("HardLevelCompleted_Analytics_" + levelID))
        {
            DataInterface_CS.SetBool("HardLevelCompleted_Analytics_" + levelID, true);
            Analytics.CustomEvent("HardLevelCompleted_" + levelID);
        }
    }

    public void GameCompleted()
    {
        if (_disabled) return;

        if (!DataInterface_CS.GetBool("GameCompleted_Analytics"))
        {
            DataInterface_CS.SetBool("GameCompleted_Analytics", true);
            Analytics.CustomEvent("GameCompleted");
        }
    }

    #endregion
}
