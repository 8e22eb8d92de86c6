/// <summary>
/// Kind of map node; 0 is None so a node of no known kind is not taken for a track.
/// </summary>
public enum NodeType
{
    None,
    Intersection,
    Track
}
