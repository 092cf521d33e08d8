// Stand-in for the Unity engine (not Unity's code): the analytics service keeps the events it is
// given and sends nothing.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Host: every event given, with its data.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static Gender userGender { get; private set; } = Gender.Unknown;
        public static int userBirthYear { get; private set; }
        public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(name, data));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult SetUserGender(Gender gender) { userGender = gender; return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserBirthYear(int year) { userBirthYear = year; return AnalyticsResult.Ok; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is used by the scripts (mainMenu imports it).</summary>
    public static class SceneManager { }
}
