/*
 * Runs the title intro. Start begins loading the start UI scene with activation withheld, then
 * runs StartIntroRoutine, which plays each per-scene routine in order. Update counts time, shows
 * the pulsing prompt, and watches the last active controller so a press can cut the sequence
 * short. Both the natural end and a skip go through StopIntro. StopIntro fades to black, lets the
 * held scene activate, then unloads the active scene. The _stopping flag keeps a skip from
 * starting StopIntro twice.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays up to four timed intro scenes while the start UI scene loads additively in the background; any
/// key or button after 2.5 s skips straight to the switch.
/// </summary>
public class Intro_CS : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _introCanvas;

    [SerializeField]
    private GameObject[] _scenes;

    [SerializeField]
    private Image[] _scene0Images;

    [SerializeField]
    private Image[] _scene1Images;

    [SerializeField]
    private Image _scene2Images;

    [SerializeField]
    private Image _scene3Images;

    [SerializeField]
    private UnityEngine.UI.Text _pressAnyButton;

	private AsyncOperation _loading;

	public bool IsPlayingIntro { get; private set; }

    /// <summary>
    /// Seconds for the intro canvas fade-in and for each scene's fade-out.
    /// </summary>
    const float FADEOUT = 1;
    /// <summary>
    /// Seconds between image steps inside a scene.
    /// </summary>
    const float FRAME_DELAY = 0.5f;

    void Awake()
    {
        _introCanvas.alpha = 0;
        _pressAnyButton.enabled = false;
    }

    void Start()
    {
        IsPlayingIntro = true;

        _loading = SceneManager.LoadSceneAsync((int)BuildScene.StartUI, LoadSceneMode.Additive);
        // While activation is withheld, Unity keeps the load from finishing (isDone stays false).
        // StopIntro releases it only after the screen is black.
        _loading.allowSceneActivation = false;

        StartCoroutine("StartIntroRoutine");
    }


    IEnumerator StartIntroRoutine()
    {
        _introCanvas.DOFade(1, FADEOUT);

        yield return new WaitForSeconds(FADEOUT);
        // Only indexes 0 to 3 have routines. Any extra scene object just costs one frame.
        for (int i = 0; i < _scenes.Length; i++)
        {
            switch (i)
            {
                case 0:
                    yield return StartCoroutine("Scene0Routine");
                    break;
                case 1:
                    yield return StartCoroutine("Scene1Routine");
                    break;
                case 2:
                    yield return StartCoroutine("Scene2Routine");
                    break;
                case 3:
                    yield return StartCoroutine("Scene3Routine");
                    break;
                default:
                    yield return null;
                    break;
            }
        }

        yield return new WaitForSeconds(2);
        StartCoroutine("StopIntro");
    }

	/// <summary>
	/// Set when StopIntro begins. It blocks further skip input and keeps the prompt from being
	/// shown again.
	/// </summary>
	bool _stopping = false;

	/// <summary>
	/// Becomes true the first time 2.5 s have passed and is never reset, so input before that is
	/// ignored.
	/// </summary>
	bool ready = false;

	float _elapsedTime = 0;

	void Update()
	{
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime > 2.5f)
		{
			ready = true;
			// Enabling the text also marks the prompt as started. After a skip it is disabled, but
			// _stopping stops it from being restarted.
			if (!_pressAnyButton.enabled && !_stopping)
			{
				_pressAnyButton.color = new Color(1, 1, 1, 0);
				_pressAnyButton.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
				_pressAnyButton.enabled = true;
			}
		}

		// Update player
		if (IsPlayingIntro && !_stopping && ready )
		{
			// Only the most recently used controller is checked. A press on any other device does
			// not skip.
			Controller controller = ReInput.controllers.GetLastActiveController();

			bool pressed = false;

			if (controller is Joystick)
			{
                Joystick joystick = (Joystick)controller;
				if (joystick.GetAnyButtonChanged())
				{
					pressed = true;
				}
			}
			if (controller is Keyboard)
			{
				Keyboard keyboard = (Keyboard)controller;
				if (keyboard.GetAnyButtonChanged())
				{
					pressed = true;
				}
			}

			if (pressed)
			{
				// go
                G.SFXManager.UI_Confirm();
				_pressAnyButton.enabled = false;
				// Stops the intro routine and any scene routine it is waiting on, so no more scene
				// content activates during the switch.
				StopAllCoroutines();
				StartCoroutine("StopIntro");
			}
		}
	}


    /// <summary>
    /// Needs at least 13 images. Indexes 0 to 11 fade in over five steps (2.5 s). Then image 12
    /// replaces them all at once, holds 3.5 s, and the scene fades out over 1 s.
    /// </summary>
    IEnumerator Scene0Routine()
    {
        G.MusicManager.Intro(0);
        // brases
        _scenes[0].SetActive(true);
        FadeTexts(0);
        
        _scene0Images[0].ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY);
        _scene0Images[6].ActivateImage();
        _scene0Images[7].ActivateImage();
        _scene0Images[10].ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY);
        _scene0Images[1].ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY);
        _scene0Images[9].ActivateImage();
        _scene0Images[8].ActivateImage();
        _scene0Images[5].ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY);
        _scene0Images[2].ActivateImage();
        _scene0Images[3].ActivateImage();
        _scene0Images[4].ActivateImage();
        _scene0Images[11].ActivateImage();

        yield return new WaitForSeconds(FRAME_DELAY);
        _scene0Images[12].gameObject.SetActive(true);
        for (int i = 0; i < 12; i++)
        {
            _scene0Images[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(FRAME_DELAY * 7);
		yield return _scenes[0].GetComponent<CanvasGroup>().DOFade(0, FADEOUT).WaitForCompletion();
	}

    /// <summary>
    /// Needs at least 3 images. Image 2 drops from full alpha through 0.66 and 0.33 to 0, one step
    /// every 1/3 s, followed by a 3.5 s hold and a 1 s fade.
    /// </summary>
    IEnumerator Scene1Routine()
    {
        G.MusicManager.Intro(1);
        // kyoro
        _scenes[1].SetActive(true);
        FadeTexts(1);

        _scene1Images[0].ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY);
        _scene1Images[1].gameObject.SetActive(true);

        _scene1Images[2].gameObject.SetActive(true);
        _scene1Images[2].color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(FRAME_DELAY * 2 / 3f);
        _scene1Images[2].color = new Color(1, 1, 1, 0.66f);
        yield return new WaitForSeconds(FRAME_DELAY * 2 / 3f);
        _scene1Images[2].color = new Color(1, 1, 1, 0.33f);
        yield return new WaitForSeconds(FRAME_DELAY * 2 / 3f);
        _scene1Images[2].color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(FRAME_DELAY * 7);
		yield return _scenes[1].GetComponent<CanvasGroup>().DOFade(0, FADEOUT).WaitForCompletion();
	}

    /// <summary>
    /// One image fades in, holds 5 s, then the scene fades out over 1 s.
    /// </summary>
    IEnumerator Scene2Routine()
    {
        G.MusicManager.Intro(2);
        // bigger
        _scenes[2].SetActive(true);
        FadeTexts(2);

        _scene2Images.ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY * 10);
		yield return _scenes[2].GetComponent<CanvasGroup>().DOFade(0, FADEOUT).WaitForCompletion();
	}
    IEnumerator Scene3Routine()
    {
        G.MusicManager.Intro(3);
        // faster
        _scenes[3].SetActive(true);
        FadeTexts(3);

        _scene3Images.ActivateImage();
        yield return new WaitForSeconds(FRAME_DELAY * 10);

        //fadeout
        yield return _scenes[3].GetComponent<CanvasGroup>().DOFade(0, FADEOUT).WaitForCompletion();
    }

    #region Utils
    /// <summary>
    /// Every Text under the scene must carry its own CanvasGroup. Each text starts invisible and
    /// fades in over 1 s after a 0.2 s delay.
    /// </summary>
    void FadeTexts(int scene)
    {
        Text[] texts = _scenes[scene].GetComponentsInChildren<Text>();
        foreach (var t in texts)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            g.alpha = 0;
            g.DOFade(1, 1).SetDelay(0.2f);
        }
    }



    /// <summary>
    /// Order matters. The screen must be black before the loaded scene is allowed to activate, and
    /// the fade-out begins only once the load reports done.
    /// </summary>
    IEnumerator StopIntro()
    {
        _stopping = true;

        for (int i = 0; i < _scenes.Length; i++)
        {
            if (_scenes[i].activeSelf)
            {
                _scenes[i].SetActive(false);
            }
        }
		_pressAnyButton.enabled = false;
        _introCanvas.DOFade(0, 2);
		GUI_Manager_CS.Instance.FadeIn(Color.black, 1, 1);
		yield return new WaitForSeconds(0.3f);
		// The 0.3 s wait comes first so the fade just requested has time to report IsFading before
		// this check.
		yield return new WaitWhile(() =>
		{
			return GUI_Manager_CS.Instance.IsFading;
		});

		G.PlayerUI.isPlaying = false;
		IsPlayingIntro = false;
        G.GameManager.currentScene = (int)BuildScene.StartUI;
		G.GuiManager.FadeIn(Color.black, 1, .5f);

		yield return new WaitWhile(() =>
		{
			return G.GuiManager.IsFading;
		});

		_loading.allowSceneActivation = true;
		yield return new WaitUntil(() =>
		{
			return _loading.isDone;
		});

		G.GuiManager.FadeOut(Color.black, 2f);

		yield return new WaitForSecondsRealtime(0.5f);

		// Additive loading does not change the active scene, so this unloads the scene that was
		// active before the load, unless something else has set a new active scene by now.
		SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
	}
    #endregion
}

public static class IntroExtension
{
    /// <summary>
    /// Forces the image's colour to white, overwriting any tint, then fades it from transparent to
    /// opaque over 0.5 s.
    /// </summary>
    public static void ActivateImage(this Image image)
    {
        image.gameObject.SetActive(true);
        image.color = new Color(1, 1, 1, 0);
        image.DOFade(1, .5f);
    }
}
