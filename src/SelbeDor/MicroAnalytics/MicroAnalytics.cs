using UnityEngine;

namespace SelbeDor.MicroAnalytics
{
    /// <summary>
    /// The studio's own analytics sink: each event is one log line with all its fields.
    /// </summary>
    public static class MicroAnalytics
    {
        public static void LogEvent(string category, string action, string label)
        {
            LogEvent(category, action, label, 0);
        }

        public static void LogEvent(string category, string action, string label, int value)
        {
            Debug.Log(string.Format("[MicroAnalytics] event {0}/{1}/{2} {3}", category, action, label, value));
        }
    }
}
