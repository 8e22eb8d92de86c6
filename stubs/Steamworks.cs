// Stand-in for Steamworks.NET (Steamworks.SteamUserStats) and its SteamManager helper script: a client that
// is always initialized and records every achievement set and every stats store for the host to read.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// <summary>Host view: every achievement name set since the last reset, in order.</summary>
        public static readonly List<string> Achievements = new List<string>();

        /// <summary>Host view: how many times the stats were stored since the last reset.</summary>
        public static int StoreCount { get; private set; }

        public static bool SetAchievement(string pchName)
        {
            Achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            StoreCount++;
            return true;
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.ResetHooks += () =>
            {
                Achievements.Clear();
                StoreCount = 0;
                SteamManager.Initialized = true;
            };
        }
    }
}

public class SteamManager : MonoBehaviour
{
    /// <summary>True: this is a stand-in client. The host may clear it to act as if Steam were not running.</summary>
    public static bool Initialized { get; set; } = true;
}
