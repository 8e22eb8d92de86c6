/*
 * Animates the map cursor from node to node and reports the node it chose. Move reads the
 * neighbour link for a direction. If a neighbour exists, it turns the cursor for left or right and
 * tweens there; if not, it plays a short punch in place. The _isMoving flag blocks new moves until
 * the tween or punch finishes, and then the caller's callback runs. Moving onto an out-of-screen
 * intersection starts a wrap: once past the screen edge, the cursor reappears mirrored on the
 * other side and tweens to that node's NextNode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;
using Rewired;

public class MapCursor_CS : MonoBehaviour {

    private const float OFFSET = 100;
    private Image _image = null;
    /// <summary>
    /// True from the start of a move or punch until its tween completes; Move and Punch do nothing
    /// while it is set.
    /// </summary>
    private bool _isMoving = false;

    //  pacman basic functionallity
    private bool _isPacman = false;
    /// <summary>
    /// The node to reach after a wrap and the caller's callback to run on arrival; OnPacmanComplete
    /// clears both.
    /// </summary>
    private MapNode_CS _pacmanNode = null;
    private Action _pacmanFunction = null;

    private void Awake()
    {
        _image = GetComponentInChildren<Image>();
    }

    /// <summary>
    /// Returns the passed node unchanged if a move is already running, and null after a punch when
    /// there is no neighbour that way. Otherwise it returns the node the caller should treat as
    /// selected.
    /// </summary>
    public MapNode_CS Move( MoveDirection direction, MapNode_CS node, Action func) {
        if (!_isMoving)
        {
            _isMoving = true;

            MapNode_CS nextNode = node;

            switch (direction)
            {

                case MoveDirection.Left:
                    {
                        // Unity's object-to-bool conversion is false for a missing or destroyed
                        // link. A negative x scale turns the cursor to face left, and Right
                        // restores it.
                        if ( node.Left)
                        {
                            transform.localScale = new Vector3( -1, 1, 1 );
                            nextNode = node.Left;
                        }
                        else
                        {
                            PunchAnimation(Vector2.left, func);
                        }
                        
                    }
                    break;

                case MoveDirection.Right:
                    {
                        if (node.Right)
                        {
                            transform.localScale = Vector3.one;
                            nextNode = node.Right;
                        }
                        else
                        {
                            PunchAnimation(Vector2.right, func);
                        }
                    }
                    break;

                case MoveDirection.Up:
                    {
                        if (node.Up)
                        {
                            nextNode = node.Up;
                        }
                        else
                        {
                            PunchAnimation(Vector2.up, func);
                        }
                    }
                    break;

                case MoveDirection.Down:
                    {
                        if (node.Down)
                        {
                            nextNode = node.Down;
                        }
                        else
                        {
                            PunchAnimation(Vector2.down, func);
                        }
                    }
                    break;
            }

            if (nextNode != node )
            {
                MoveToNode( nextNode, func);

                // For an out-of-screen intersection the cursor still tweens toward that node, but
                // the returned node is its NextNode. The controller therefore selects the node
                // where the cursor will end up.
                bool isPacman = nextNode.GetType() == typeof(IntersectionNodeOutOfScreen_CS);
                //  si es un nodo de Intersección fuera de la pantalla
                if ( isPacman )
                {
                    nextNode = nextNode.GetComponent<IntersectionNodeOutOfScreen_CS>().NextNode;
                    SetPacmanMode(nextNode, func);
                }

                return nextNode;
            }

            return null;
        }

        return node;
    }

    private void MoveToNode( MapNode_CS nextNode, Action func )
    {
        // Stopping earlier scale tweens keeps the idle pulse from stacking with this one.
        _image.transform.DOKill();

        // Scale settles to 1, then pulses between 1 and 1.2 until the arrival callback kills it.
        _image.transform.DOScale(1, 0.13f)
                .OnComplete(() => {
                    _image.transform.DOScale(1.2f, 0.13f)
                        .SetLoops(-1, LoopType.Yoyo);
                });

        G.SFXManager.UI_CarMoving();
        // Because the tween is speed-based, 9 is units per second, not a duration; a node 90 units
        // away takes 10 s at a linear pace.
        transform.DOMove(nextNode.transform.position, 9)
            .SetEase(Ease.Linear)
            .SetSpeedBased()
            .OnComplete(() => {
                _isMoving = false;
                _image.transform.DOKill();
                _image.transform.DOScale(1, 0.13f);

                if (func != null)
                {
                    func();
                }
            });

    }
    //  pacman basic functionallity
    private void Update()
    {
        if (_isPacman)
        {
            //  funciona pero por posición de pantalla en vez de posicion dentro de la camara
            if (  ( (RectTransform) transform ).anchoredPosition.x < -1060 || ((RectTransform)transform).anchoredPosition.x > 1060 )
            {
                // Example: an anchored x of 1075 is past the 1060 limit, so the wrap starts.
                Pacmaaaaaan();
            }
        }
    }

    /// <summary>
    /// Killing the tween toward the off-screen node also drops its completion. The _isMoving reset
    /// and the caller's callback therefore come only from the second tween, which ends in
    /// OnPacmanComplete.
    /// </summary>
    private void Pacmaaaaaan()
    {
        // el player se estaba saliendo de la camara, hacer pacman
        transform.DOKill();
        RectTransform rt = (RectTransform)transform;
        // Mirrors x around the centre, so 1075 becomes -1075 and the cursor re-enters from the
        // opposite edge at the same height.
        rt.anchoredPosition = new Vector3(-1 * rt.anchoredPosition.x, rt.anchoredPosition.y, 0);
        MoveToNode(_pacmanNode, OnPacmanComplete);
        _isPacman = false;
    }

    private void SetPacmanMode(MapNode_CS node, Action func)
    {
        _pacmanNode = node;
        _pacmanFunction = func;
        _isPacman = true;
    }

    private void OnPacmanComplete()
    {
        if (_pacmanFunction != null)
        {
            _pacmanFunction();
        }
        _pacmanFunction = null;
        _pacmanNode = null;
        _isPacman = false;
    }

    /// <summary>
    /// Plays only the bump in the given direction and blocks moves until it ends. A call made while
    /// already moving is ignored, and its callback never runs.
    /// </summary>
    public void Punch( MoveDirection direction, Action func) {
        if (!_isMoving)
        {
            _isMoving = true;

            switch (direction)
            {

                case MoveDirection.Left:
                    {
                        PunchAnimation(Vector2.left, func );
                    }
                    break;

                case MoveDirection.Right:
                    {
                        PunchAnimation(Vector2.right, func);
                    }
                    break;

                case MoveDirection.Up:
                    {
                        PunchAnimation(Vector2.up, func);
                    }
                    break;

                case MoveDirection.Down:
                    {
                        PunchAnimation(Vector2.down, func);
                    }
                    break;
            }
            
        }
    }

	private void PunchAnimation(Vector2 direction, Action func)
	{
		G.SFXManager.UI_Cancel();
        // A relative offset of direction × 0.15 plays out and back (two yoyo loops of 0.1 s each),
        // so the cursor ends where it started.
        transform.DOMove( direction * 0.15f, 0.1f )
			.SetLoops( 2, LoopType.Yoyo )
            .SetRelative()
			.OnComplete(() => {
				_isMoving = false;
                if (func != null)
                {
                    func();
                }
			});
	}

    public void OnSubmit()
    {
        // Submit and cancel are passed to the controller found in this cursor's parents.
        GetComponentInParent<MapController_CS>().ShowTrackInfo();
    }

    public void OnCancel()
    {
        GetComponentInParent<MapController_CS>().OnBack();
    }
}
