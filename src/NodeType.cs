/// <summary>
/// Kind of map node; 0 is None so nodes of other kinds (off-screen intersections) are not taken for tracks.
/// </summary>
public enum NodeType
{
    None,
    Intersection,
    Track
}
