/*
 * Acts as the persistent bootstrap object. The first instance survives scene loads and sets the
 * frame rate and cursor, while later copies destroy themselves. Its Start coroutine loads saved
 * data and begins loading the intro scene. It then plays the intro video and releases the scene
 * only once the video reports it has played.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initializer_CS : MonoBehaviour
{
    public bool MustShowPressStart { get; private set; } = true;
    

    #region Singleton
    public static Initializer_CS Instance { get; private set; }

    private void Awake() {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            // Returning here keeps a duplicate from reapplying the application settings.
            DestroyImmediate(gameObject);
            return;
        }
        ApplicationSettings();
    }

    private void ApplicationSettings() {
        Application.targetFrameRate = 60;
        Cursor.visible = false;
    }
    #endregion

    [SerializeField] private GameObject[] _prefabs;
    #region MibenexAnimation
    [SerializeField] private MibenexAnimationController_CS _mibenexAnimationController;
    [SerializeField] private GameObject _saveIconAlert;
    #endregion


    #region PressStart
    [Header("Debug")]
    [SerializeField] private bool _skipAnimationInEditor;
    #endregion

    private IEnumerator Start() {
        DataInterface_CS.Initialize();
        DataInterface_CS.Load();

        // The intro scene loads in the background but stays inactive until the video has finished,
        // so the intro is never cut short.
        AsyncOperation loading = SceneManager.LoadSceneAsync((int)BuildScene.Intro);
        // Priority 0 is the lowest, so this background load yields to other asynchronous
        // operations.
        loading.priority = 0;
        loading.allowSceneActivation = false;

        _mibenexAnimationController.PlayVideo(OnVideoReady);

        yield return new WaitUntil(() => _mibenexAnimationController.IsVideoPlayed);

        // A short pause after the video ends, before the loaded scene is allowed to switch in.
        yield return new WaitForSeconds(0.1f);
        loading.allowSceneActivation = true;
    }

    /// <summary>
    /// Clears MustShowPressStart, which starts true; nothing in this class sets it back.
    /// </summary>
    public void SetMustShowPressToStart() {
        MustShowPressStart = false;
    }

    private void OnVideoReady() {

    }

    private void OnDestroy() {

    }
}
