/*
 * Maps presence states to integer ids; the int overload returns immediately, so neither call does
 * anything.
 */
using UnityEngine;

public static class RichPresence_CS
{
    public enum RichStates { CarUpgrade }

    private static string _lastPresence;
    public static void RichPresence(int id) {
        return;
    }

    public static void RichPresence(RichStates state) {
        RichPresence((int)state);
    }
}
