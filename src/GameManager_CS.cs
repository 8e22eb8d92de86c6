/*
 * Persistent singleton that initializes DataManager_CS and swaps scenes through an additive
 * loading screen. LoadLevel records the target scene and starts LoadLevelRoutine. That routine
 * shows the loading scene, unloads the current scene and loads the new one without activating it.
 * Once the progress display is full, it activates the new scene, makes it active, removes the
 * loading screen and raises OnSceneLoaded. _isLoading blocks new requests until the whole sequence
 * ends; save data is written on each scene change, on quit and when the application pauses.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is exclusively responsible for loading levels and managing them.
/// </summary>
public class GameManager_CS : MonoBehaviour
{
    #region Static Variables

    private static GameManager_CS _instance;
    public System.Action OnSceneLoaded;

    #endregion

    #region Public Variables

    public DataManager_CS dataManager;

    #endregion

    #region Private variables

    bool _isLoading;

    #endregion

    #region Properties

    public static GameManager_CS Instance { get { return _instance; } }

    public bool IsLoading { get { return _isLoading; } }

    #endregion

    #region Public Variables

    [HideInInspector]
    public int currentScene = 0;

    #endregion

    #region Private Variables

    string _sceneToLoad;

    bool _newLevelLoadCompleted;

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        //  Singleton with persistence
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        // Runs only on the instance that survives, so the data is initialized once.
        dataManager.Initialize();
    }

    private void Update()
    {
        
    }

    #endregion

    #region Methods

    public void LoadLevel(string sceneString)
    {
        // Requests made while a load is running are dropped, not queued.
        if (!_isLoading)
        {
            _sceneToLoad = sceneString;
            StartCoroutine("LoadLevelRoutine");
        }
    }

    public void LoadLevel(BuildScene sceneToLoad)
    {
        if (!_isLoading)
        {
            _sceneToLoad = sceneToLoad.ToString();
            StartCoroutine("LoadLevelRoutine");
        }
    }

    IEnumerator LoadLevelRoutine()
    {
        _isLoading = true;
        _newLevelLoadCompleted = false;
        G.PlayerUI.isPlaying = false;
        // Restores normal time so that a scene left paused does not carry a zero timeScale into
        // the loading sequence.
        Time.timeScale = 1.0f;

        // Load loading screen asynchronously and get reference, wait until loading scene is ready to do so, activate loading sequence
        AsyncOperation asyncLoading = SceneManager.LoadSceneAsync((int)BuildScene.LoadingScene, LoadSceneMode.Additive);
        asyncLoading.allowSceneActivation = true;
        yield return new WaitUntil(() => asyncLoading.isDone);
        LoadingScreen_CS loading = FindObjectOfType<LoadingScreen_CS>();
        loading.SetProgress(0.2f);
        // The argument is true when the requested scene is the one already active, that is, a
        // reload.
        loading.FallIn(_sceneToLoad == SceneManager.GetActiveScene().name);
        yield return new WaitUntil(() => loading.IsFallenIn);

        // Unload current level
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        DataInterface_CS.Save();

        // Load next level asynchronously without activation
        AsyncOperation asyncLevel = SceneManager.LoadSceneAsync(_sceneToLoad, LoadSceneMode.Additive);
        asyncLevel.allowSceneActivation = false;
        asyncLevel.completed += OnNewLevelLoadCompleted;

        // Slide progress towards 100%
        while (loading.CurrentProgress < 100.0f)
        {
            // Unity's progress stays at 0.9 while activation is blocked, so the loop exits only
            // once the loading screen reports CurrentProgress of 100 or more from inputs no higher
            // than 0.9.
            loading.SetProgress(asyncLevel.progress);
            yield return null;
        }

        // Unlock activation
        asyncLevel.allowSceneActivation = true;
        yield return new WaitUntil(() => _newLevelLoadCompleted);

        // Unload the Loading screen, wait until completed
        loading.FallOut();
        yield return new WaitUntil(() => loading.IsFallenOut);
        yield return new WaitUntil(() => asyncLevel.isDone);
        SceneManager.UnloadSceneAsync((int)BuildScene.LoadingScene);

        // Finish loading
        currentScene = SceneManager.GetActiveScene().buildIndex;
        _isLoading = false;

        if (OnSceneLoaded != null)
            OnSceneLoaded();
    }

    void OnNewLevelLoadCompleted(AsyncOperation obj)
    {
        // Additive loading leaves the old active scene in place. Making the new scene active here
        // lets currentScene read its build index and lets the next load unload it.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(_sceneToLoad));
        _newLevelLoadCompleted = true;
    }

    public void Play()
    {
        // Difficulty 0 loads the normal scene of the last track; any other value loads the hard
        // one.
        if (G.DataManager.Difficulty == 0)
        {
            LoadLevel(dataManager.tracksData[dataManager.LastTrackID].sceneNameNormal);
        }
        else
        {
            LoadLevel(dataManager.tracksData[dataManager.LastTrackID].sceneNameHard);
        }
    }

    private void OnApplicationQuit()
    {
        DataInterface_CS.Save();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Saves only when the application is pausing, not when it resumes.
            DataInterface_CS.Save();
        }
    }

    #endregion
}
