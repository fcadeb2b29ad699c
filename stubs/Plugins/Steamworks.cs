// Stands in for Steamworks.NET (namespace Steamworks) and its SteamManager script: a signed-in
// Steam client. The persona name is the machine's user name, the Steam id is made from it, and
// achievements set and stored are kept for the run (in memory); the overlay's "achievement
// unlocked" notice is printed to the log.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>The script that starts the Steam API; here the client is always signed in.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; } = true;

    /// <summary>
    /// FOR TESTS ONLY (the game never calls it): pretends the Steam client is or is not running,
    /// e.g. SetClientRunningForTests(false) to see the game's "Steam not running" message. Tests
    /// should set it back to true when done.
    /// </summary>
    public static void SetClientRunningForTests(bool running) => Initialized = running;
}

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamManager.Initialized ? Environment.UserName : string.Empty;
    }

    public static class SteamUser
    {
        /// <summary>An individual account's id whose account number is a stable hash of the user name.</summary>
        public static CSteamID GetSteamID()
        {
            if (!SteamManager.Initialized) return new CSteamID(0);
            uint hash = 2166136261; // FNV-1a
            foreach (var b in Encoding.UTF8.GetBytes(Environment.UserName)) hash = (hash ^ b) * 16777619;
            return new CSteamID(76561197960265728UL + hash);
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> s_Achieved = new HashSet<string>();
        static readonly HashSet<string> s_Stored = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            s_Achieved.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamManager.Initialized && s_Achieved.Contains(pchName);
            return SteamManager.Initialized;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamManager.Initialized) return false;
            s_Achieved.Remove(pchName);
            return true;
        }

        /// <summary>Sends the achievements set so far to the "server": they are now stored, and the
        /// overlay announces each one stored for the first time.</summary>
        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            foreach (var name in s_Achieved) if (!s_Stored.Contains(name)) Debug.Log("Steam: achievement unlocked: " + name);
            s_Stored.Clear();
            s_Stored.UnionWith(s_Achieved);
            return true;
        }

        /// <summary>The achievements stored so far (what the Steam overlay would show).</summary>
        public static IReadOnlyCollection<string> StoredAchievements => s_Stored;

        /// <summary>Clears the stats, and the achievements when asked (a fresh account, for tests).</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo) { s_Achieved.Clear(); s_Stored.Clear(); }
            return true;
        }
    }
}
