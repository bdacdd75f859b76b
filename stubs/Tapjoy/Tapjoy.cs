// Stand-in for the Tapjoy SDK: records the user and events it is given.
using System.Collections.Generic;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static readonly List<(string category, string name, long value)> TrackedEvents = new List<(string, string, long)>();
        public static string UserID { get; private set; }
        public static int UserLevel { get; private set; }
        public static void SetUserID(string userId) => UserID = userId;
        public static void SetUserLevel(int userLevel) => UserLevel = userLevel;
        public static void TrackEvent(string category, string name, long value) => TrackedEvents.Add((category, name, value));
    }
}
