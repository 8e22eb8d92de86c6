/*
 * Map node for a track that shows a boss portrait. Portraits are loaded once into a static cache,
 * keyed by the number after the last underscore in each sprite name. On init the portrait is
 * pulled to the node center, its placed position is kept as a target, and a defeated icon shows if
 * the track is completed. While the node is selected and the map cursor comes within 3 units, the
 * portrait grows, moves to its target and pulses, and a defeated track swaps its icon for pulsing
 * text. Deselecting reverses all of this.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrackNode_CS : MapNode_CS
{
    /// <summary>
    /// Shared by all nodes, so the folder is read only when the cache is still empty.
    /// </summary>
    static Dictionary<int, Sprite> _bossSprites = new Dictionary<int, Sprite>();
    
    [SerializeField]  private CanvasGroup _defeatedIcon;
    [SerializeField]  private RectTransform _defeatedText;
    
    Vector3 _target;
    Image _bossImage;
    bool _isOnTarget  = false;
    bool _bossDefeated;
    
    protected override void Init()
    {
        base.Init();
        if(_bossSprites.Count  == 0)
        {
            LoadBossSprites();
        }
        
        _bossImage = GetComponentInChildren<Image>();
        if (_bossSprites.ContainsKey(ID))
        {
            _bossImage.sprite = _bossSprites[ID];
            // The portrait's first child image gets the same sprite.
            _bossImage.transform.GetChild(0).GetComponent<Image>().sprite = _bossSprites[ID];
        }
        
        // The layout position becomes the tween target, and the portrait starts at the node
        // center.
        _target = _bossImage.transform.localPosition;
        _bossImage.transform.localPosition = Vector3.zero;

        _bossDefeated = G.DataManager.tracksData[ID].Completed;

        if (_bossDefeated)
        {
            _defeatedIcon.alpha = 1;
        }
    }
    
    
    private static void LoadBossSprites()
    {
        var sprites = Resources.LoadAll<Sprite>("MapBosses");

        for (int i = 0; i < sprites.Length; i++)
        {
            string[] nameParts = sprites[i].name.Split('_');

            int indexId;
            // A name without a number after its last underscore parses to 0; for duplicate ids,
            // only the first sprite loaded is kept.
            int.TryParse(nameParts[nameParts.Length-1], out indexId);
            
            if (!_bossSprites.ContainsKey(indexId))
            {
                _bossSprites.Add(indexId,sprites[i]);
            }
             
        }
    }

   public override void SetSelected()
   {
       // Only sets the flag; the animation waits until Update finds the cursor close enough.
       if (!_selected)
       {
           _selected = true;
       }
   }
   
   public override void SetDeselected()
   {
       if (_selected)
       {
           _selected = false;
           _bossImage.transform.DOKill();
           _bossImage.transform.DOScale(Vector3.one, 0.2f);
          _bossImage.transform.DOLocalMove(Vector3.zero,0.3f);
          _isOnTarget = false;
          _defeatedText.DOKill();
          _defeatedText.gameObject.SetActive(false);
          if (_bossDefeated)
          {   
              _defeatedIcon.DOKill();
              _defeatedIcon.DOFade(1, 0.2f);
          }
       }
   }

   private void Update()
   {
       // _isOnTarget stops MoveOnTarget from running every frame while the cursor stays near.
       if (_selected && !_isOnTarget)
       {     
            if(Vector3.Distance(_controller.Cursor.transform.position, transform.position)<3f)
            {
              MoveOnTarget();
            }            
       }
   }

   private void MoveOnTarget()
   {
       _isOnTarget = true;
       _bossImage.transform.DOKill();
       _defeatedIcon.DOKill();
       _defeatedIcon.DOFade(0, 0.05f);
       _bossImage.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnComplete(
           () =>
           {   
               _bossImage.transform.DOScale(Vector3.one*1.2f,0.2f).SetLoops(-1,LoopType.Yoyo);
               if (_bossDefeated)
               {
                   _defeatedText.gameObject.SetActive(true);
                   _defeatedText.DOKill();
                   _defeatedText.localScale = Vector3.one;
                   _defeatedText.DOScale(Vector3.one * 1.1f,0.3f).SetLoops(-1,LoopType.Yoyo);
               }

           }); 
       _bossImage.transform.DOLocalMove(_target,0.3f);
       _controller.ShowBaseInfo();
       
   }
}
