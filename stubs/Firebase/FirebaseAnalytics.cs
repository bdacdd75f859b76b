// Stand-in for Firebase Analytics: records the events, user id and properties it is given.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventTutorialBegin = "tutorial_begin", EventTutorialComplete = "tutorial_complete";
        public static readonly List<KeyValuePair<string, Parameter[]>> LoggedEvents = new List<KeyValuePair<string, Parameter[]>>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public static string UserId { get; private set; }
        public static string CurrentScreen { get; private set; }

        public static void LogEvent(string name, params Parameter[] parameters) => LoggedEvents.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
        public static void LogEvent(string name, string parameterName, long parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void SetUserId(string userId) => UserId = userId;
        public static void SetUserProperty(string name, string property) => UserProperties[name] = property;
        /// <summary>
        /// The screen class is dropped in this stub, whereas Firebase records it along with the
        /// screen name.
        /// </summary>
        public static void SetCurrentScreen(string screenName, string screenClass) => CurrentScreen = screenName;
    }
}
