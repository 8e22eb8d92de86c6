namespace RewiredConsts
{
    /// <summary>
    /// The two input layouts; the value plus one is shown as "Configuration 1/2".
    /// </summary>
    public enum Layout
    {
        LayoutA = 0,
        LayoutB = 1
    }
}
