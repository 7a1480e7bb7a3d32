// Stand-in for the Steam client (Steamworks.NET: SteamManager, SteamUserStats, SteamApps, AppId_t): stats and
// achievements are kept in memory; no DLC is owned unless a test marks it.
using System.Collections.Generic;

public static class SteamManager
{
    /// <summary>
    /// Always true here; Steamworks.NET's SteamManager sample reports whether SteamAPI
    /// initialisation succeeded.
    /// </summary>
    public static bool Initialized => true;
}

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value) { m_AppId = value; }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> owned = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID) => owned.Contains(appID.m_AppId);

        public static void MarkDlcOwnedForTest(AppId_t app) => owned.Add(app.m_AppId);

        public static void UnmarkDlcOwnedForTest(AppId_t app) => owned.Remove(app.m_AppId);
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private static readonly HashSet<string> achievements = new HashSet<string>();

        public static bool StoreStats() => true;

        /// <summary>
        /// Returns true for any name here; Steamworks returns false for names not defined for the
        /// app.
        /// </summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            stats.Clear();
            if (bAchievementsToo) achievements.Clear();
            return true;
        }
    }
}
