// SDK stand-in (GameAnalytics): the wrapper the in-tree event classes call; each event is printed as one line.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK.Wrapper
{
    /// <summary>
    /// Every method here only writes a log line, whereas the GameAnalytics wrapper passes events to
    /// its native SDK to be queued and sent, so nothing is recorded here.
    /// </summary>
    public static class GA_Wrapper
    {
        public static void AddDesignEvent(string eventID)
        {
            Debug.Log("[GameAnalytics] design " + eventID);
        }

        public static void AddDesignEvent(string eventID, float eventValue)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GameAnalytics] design {0} {1}", eventID, eventValue));
        }

        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Debug.Log(string.Format("[GameAnalytics] progression {0} {1}/{2}/{3}",
                progressionStatus, progression01, progression02, progression03));
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GameAnalytics] progression {0} {1}/{2}/{3} score {4}",
                progressionStatus, progression01, progression02, progression03, score));
        }

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GameAnalytics] resource {0} {1} {2} {3}/{4}",
                flowType, currency, amount, itemType, itemId));
        }
    }
}
