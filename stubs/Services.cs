// Stand-ins for services that are not rebuilt; each only records what it is sent:
// - GameAnalytics (GA.API.Design.NewEvent): design events;
// - Steam achievements (Steamworks.SteamUserStats): achievements unlocked.
using System.Collections.Generic;
using UnityEngine;

public class GA
{
    public static class API
    {
        public static class Design
        {
            public static readonly List<string> events = new List<string>();
            public static void NewEvent(string eventName, Vector3 position) { events.Add(eventName); }
        }
    }
}

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly List<string> achievements = new List<string>();
        public static int stored;
        public static bool SetAchievement(string name) { if (!achievements.Contains(name)) achievements.Add(name); return true; }
        public static bool StoreStats() { stored++; return true; }
    }
}
