/*
 * Holds a map node's serialized id and four neighbour links and hands them out as one struct,
 * which is built on the first GetIntersecions call and reused after that.
 */
using UnityEngine;

public class IntersectionsData_CS : MonoBehaviour {

    [SerializeField]
    private int _id = 0;

    [SerializeField]
    private MapNode_CS _up = null;
    [SerializeField]
    private MapNode_CS _down = null;
    [SerializeField]
    private MapNode_CS _left = null;
    [SerializeField]
    private MapNode_CS _right = null;

    private NodeIntersectionsData? _data;

	public NodeIntersectionsData GetIntersecions()
    {
        if ( _data == null ) {
            _data = new NodeIntersectionsData {
                id = _id,
                up = _up,
                down = _down,
                left = _left,
                right = _right
            };
        }

        return _data.Value;
    }

    public void RemoveIntersections()
    {
        // Only the serialized fields change here; a struct that was already built and cached keeps
        // its old links.
        _right = _up = _down = _left = null;
    }
}
