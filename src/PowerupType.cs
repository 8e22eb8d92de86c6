/// <summary>
/// Indexes PowerUpDash_CS's icons: 0 is the spring (jump), 1 the sponge (cleaner).
/// </summary>
public enum PowerupType
{
    Spring = 0,
    Sponge = 1
}
