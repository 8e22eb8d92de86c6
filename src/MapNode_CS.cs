/*
 * Base for nodes on the map graph. Each node reads its ID and four neighbour links from the
 * IntersectionsData_CS on the same object, loading them lazily so a neighbour can query it before
 * its own Awake. Subclasses decide how selection looks: intersections pulse their scale and ask
 * the shared controller to refresh the info bar. An out-of-screen intersection also names the node
 * the cursor wraps to.
 */
using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent( typeof(IntersectionsData_CS) )]
public abstract class MapNode_CS : MonoBehaviour {

    /// <summary>
    /// Static, so all nodes share one controller; an Awake that finds none, or a destroyed one,
    /// looks it up in its parents.
    /// </summary>
    protected static MapController_CS _controller = null;

    private NodeType _nodeType;

    private NodeIntersectionsData? _intersections;
    protected bool _selected = false;

    public int ID {
        get {
            // Init runs on the first access from any getter or from Awake, whichever comes first.
            if( !_intersections.HasValue ) {
                Init();
            }
            return _intersections.Value.id;
        }
    }
    public MapNode_CS Up {
        get {
            if (!_intersections.HasValue)
            {
                Init();
            }
            return _intersections.Value.up;
        }
    }
    public MapNode_CS Down {
        get {
            if( !_intersections.HasValue ) {
                Init();
            }
            return _intersections.Value.down;
        }
    }
    public MapNode_CS Left {
        get {
            if( !_intersections.HasValue ) {
                Init();
            }
            return _intersections.Value.left;
        }
    }
    public MapNode_CS Right {
        get {
            if( !_intersections.HasValue ) {
                Init();
            }
            return _intersections.Value.right;
        }
    }
    public NodeType NodeType { get { return _nodeType; } }
	
	private void Awake()
	{
        if (!_controller) {
            _controller = GetComponentInParent<MapController_CS>();
        }
        if (!_intersections.HasValue) {
            Init();
        }
	}

    protected virtual void Init() {
        //  set node type

        System.Type type = GetType();
        // Track type is matched exactly, while intersections use IsAssignableFrom so that the
        // out-of-screen subclass counts too; any other type keeps the default node type.
        if ( type == typeof(TrackNode_CS) )
        {
            _nodeType = NodeType.Track;
        }
        else if ( typeof( IntersectionNode_CS ).IsAssignableFrom( type ) )
        {
            _nodeType = NodeType.Intersection;
        }

        //  set intersections

        _intersections = GetComponent<IntersectionsData_CS>().GetIntersecions();
    }

    public abstract void SetSelected();
    public abstract void SetDeselected();

}

public class IntersectionNode_CS : MapNode_CS {
    #region Public methods

    public override void SetSelected() {
        _controller.ShowBaseInfo();
        transform.DOKill();

        // Grows to 1.3, then pulses between 1.3 and 1.2 until deselected.
        transform.DOScale(Vector3.one * 1.3f, 0.2f)
            .OnComplete( () => {
                transform.DOScale(Vector3.one * 1.2f, 0.2f)
                    .SetLoops(-1, LoopType.Yoyo);
            } );
    }

    public override void SetDeselected() {
        transform.DOKill();

        transform.DOScale(Vector3.one, 0.2f);
    }

    #endregion

}

public class IntersectionNodeOutOfScreen_CS : IntersectionNode_CS {

    [SerializeField]
    private MapNode_CS _nextNodeOUT = null;
    //  pacman basic functionallity
    public MapNode_CS NextNode { get { return _nextNodeOUT; } }
}
