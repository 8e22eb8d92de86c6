using UnityEngine;

public static class RichPresence_CS
{
    private static string _lastPresence;
    /// <summary>
    /// Returns immediately; the id is ignored and no presence is set.
    /// </summary>
    public static void RichPresence(int id) {
        return;
    }
}
