/// <summary>
/// The trick pop-ups of the race HUD.
/// </summary>
public enum HUD_MESSAGE_TYPE
{
    Air,
    Front,
    Back
}
