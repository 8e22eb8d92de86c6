/*
 * Shows the end-of-run results panel. SetStats fills the text fields with formatted values and
 * sets the coin sprite of the last track. ShowPanel fades in a dark background and picks a random
 * win or destroyed illustration. Once the base panel has shown, the coin counter starts, along
 * with a staggered scale bounce over the listed stats that then repeats every seven seconds. Back
 * and submit both take the exit path, except that submit reloads the active scene when the run
 * ended destroyed. While the panel has focus in that state, the Upgrade button opens the cars
 * panel.
 */
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishPanel_CS : Main_UI_Panel_CS
{
    [SerializeField]
    Image _background;
    
    [SerializeField]
    Image _illustrationImage;
    
    [SerializeField]
    Text _distance;

    [SerializeField]
    Text _money;

    [SerializeField]
    Text _airTime;

    [SerializeField]
    Text _frontFlips;

    [SerializeField]
    Text _backFlips;

    [SerializeField]
    Text _finishTime;

    [SerializeField]
    StatsToBounce[] _statsToBounce;

    [SerializeField]
    Sprite[] _winIllustrationSprites;

    [SerializeField]
    Sprite[] _destroyedIllustrationSprites;

    [SerializeField]
    Image[] _valutImages;

    [SerializeField]
    HudCoins_FinishPanel_CS _coins;
    
    [SerializeField]
    GameObject _retry;
    
    [SerializeField]
    GameObject _home;
    
    [SerializeField]
    GameObject _upgrade;
    
    /// <summary>
    /// Total coins handed to the coin counter when the panel opens, so SetStats has to run before
    /// ShowPanel.
    /// </summary>
    int _earnedCoins;

    bool _isOpen;

    /// <summary>
    /// Separate from focus: HidePanel here only drops focus, so once shown this stays true and a
    /// later ShowPanel only refocuses.
    /// </summary>
    public override bool IsOpen => _isOpen; 

    public override void InitOnAwake()
    {
        base.InitOnAwake();
        // Resets the counter to zero and applies the track's coin sprite before any count runs.
        _coins.Set();

    }

    public override void OnBackImplementation()
    {
       G.SFXManager.StopSFX();
       G.GameControl.ExitClicked();
       G.SFXManager.UI_Cancel();
    }

    public void OnSubmit()
    {
       // Destroyed run: submit retries by reloading the current scene instead of exiting.
       if (G.GameControl.IsDestroyed)
        {
            G.SFXManager.StopSFX();
            G.GameManager.LoadLevel(SceneManager.GetActiveScene().name);
            G.SFXManager.UI_Confirm();
            return;
        }
        OnBackImplementation();
    }

    void Update()
    {
       if (!IsOnFocus) return;
       if (G.GameControl.IsDestroyed)
       {
           if (G.PlayerUI.GetButtonDown("Upgrade"))
           {
               _controller.ShowPanel(PanelType.Cars);
           }
       }
    } 

    public void SetStats(float distance, int money, int airTime, int frontFlips, int backFlips, float finishTime, int totalMoney)
    {
        // Both flags are needed for "GAME OVER"; destroyed without the game having ended still
        // gets "You Won!".
        if(G.GameControl.IsGameEnded && G.GameControl.IsDestroyed)
        {
            _title.GetComponent<TextMeshProUGUI>().text = "GAME OVER";
        }else
        {
            _title.GetComponent<TextMeshProUGUI>().text = "You Won!";
        }
        _distance.text = distance.DoFormat()+" ft";
        _money.text = money.ToString();
        _airTime.text = airTime.ToString();
        _frontFlips.text = frontFlips.ToString();
        _backFlips.text = backFlips.ToString();
        _finishTime.text = finishTime.ToTimeString();

        _earnedCoins = totalMoney;


        // The sprite comes from the last played track's entry in the data, indexed by LastTrackID.
        var spriteToUse = G.DataManager.tracksData[G.DataManager.LastTrackID].coinSprite;
        foreach(var image in _valutImages)
        {
            image.sprite = spriteToUse;
        }
    }

    public override void ShowPanel(Action func = null)
    {
        if (!IsOpen)
        {
            // The callback starts the stat bounce and the coin count and marks the panel open.
            base.ShowPanel(()=>
            {
                _title.Bounce();
                StartCoroutine("RewardSequence");
                _coins.UpdateCoins(_earnedCoins);
                _isOpen = true;
            });
            if (G.GameControl.IsDestroyed)
            {
                // This title replaces the one SetStats wrote.
                _title.GetComponent<TextMeshProUGUI>().text = "Game Over";
                _illustrationImage.sprite = _destroyedIllustrationSprites[UnityEngine.Random.Range(0, _destroyedIllustrationSprites.Length)];
            }else
            {
                _title.GetComponent<TextMeshProUGUI>().text = "Congratulation";
                _illustrationImage.sprite = _winIllustrationSprites[UnityEngine.Random.Range(0, _winIllustrationSprites.Length)];
                // On a win, the retry button is relabelled Home and the home and upgrade buttons
                // are hidden.
                _retry.GetComponentInChildren<Text>().text = "Home";
                _home.SetActive(false);
                _upgrade.SetActive(false);
            }

            // Killing the fade and zeroing alpha makes the 0.3 s fade to 0.8 always start from
            // transparent.
            _background.DOKill();
            _background.color = new Color(0,0,0,0);
            _background.DOFade(0.8f,0.3f).SetUpdate(true);
        }
        // Also runs when already open, so a repeated ShowPanel just restores focus.
        if(!IsOnFocus) FocusDefault();
        
    }

    public override void HidePanel(Action func = null)
    {
        // Only drops focus; the canvas stays visible and no callback runs.
        LoseFocus();
    }


    /// <summary>
    /// Bounces each stat once, 0.3 s apart, then after 4 s hands over to the looping Bounce.
    /// </summary>
    IEnumerator RewardSequence()
    {
        foreach (StatsToBounce stat in _statsToBounce)
        {
            stat.statName.DOKill();
            // Two yoyo loops of 0.1 s scale up to 1.1 and back, 0.2 s in all; DOKill first keeps
            // bounces from stacking.
            stat.statName.DOScale(1.1f, 0.1f).SetUpdate(true).SetLoops(2,LoopType.Yoyo);
            stat.statValue.DOKill();
            stat.statValue.DOScale(1.1f, 0.1f).SetUpdate(true).SetLoops(2,LoopType.Yoyo);
            yield return new WaitForSecondsRealtime(0.3f);
        }
        
        
        yield return new WaitForSecondsRealtime(4f);
        StartCoroutine("Bounce");
    }

    /// <summary>
    /// Stops the looping bounce and snaps every stat back to scale 1.
    /// </summary>
    void StopBounce()
    {
        for (int i = 0; i < _statsToBounce.Length; i++)
        {
            StopCoroutine("Bounce");
            _statsToBounce[i].statName.DOKill();
            _statsToBounce[i].statName.localScale = Vector3.one;
            _statsToBounce[i].statValue.DOKill();
            _statsToBounce[i].statValue.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Repeats until stopped: a quick 0.07 s ripple across all the stats, then a 7 s pause.
    /// </summary>
    IEnumerator Bounce()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        while (true)
        {
            for (int i = 0; i < _statsToBounce.Length; i++)
            {
                _statsToBounce[i].statName.DOKill();
                _statsToBounce[i].statName.DOScale(1.1f, 0.1f).SetUpdate(true).SetLoops(2,LoopType.Yoyo);
                _statsToBounce[i].statValue.DOKill();
                _statsToBounce[i].statValue.DOScale(1.1f, 0.1f).SetUpdate(true).SetLoops(2,LoopType.Yoyo);
                yield return new WaitForSecondsRealtime(0.07f);
            }

            yield return new WaitForSecondsRealtime(7f);
        }
    }
}
