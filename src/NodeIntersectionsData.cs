/// <summary>
/// A map node's ID and its neighbour in each direction (null where the way is blocked).
/// </summary>
public struct NodeIntersectionsData
{
    public int id;
    public MapNode_CS up;
    public MapNode_CS down;
    public MapNode_CS left;
    public MapNode_CS right;
}
