/*
 * Turns ad-network events into analytics calls: each nested label class exposes one static
 * LogEvent that passes the category and action names along with a label or a numeric value. The
 * HeyZap action classes send only to the inherited LogEvent overloads. The IronSource ones also
 * send the same category, action and label to MicroAnalytics, and the Tapdaq ones add a
 * GameAnalytics design event after that. Float values are rounded to int with Convert.ToInt32
 * before the inherited and MicroAnalytics calls, while the Tapdaq rewarded design events get the
 * raw float. Fetch-failure labels are built at call time from a counter rather than taken from
 * LabelName, and within a method the sinks run in sequence, so a throw from an earlier one skips
 * the later ones.
 */
using CA;
using SelbeDor.MicroAnalytics;
using GameAnalyticsSDK;
using System;

namespace SelbeDor
{
    /// <summary>
    /// Callers use the full nested path, e.g.
    /// MediationTest.IronSource_Rewarded.Closed.LogEvent(2.7f). Classes with the same short name,
    /// such as Closed or Clicked, are distinct types in each action, so
    /// AnalyticsLabel&lt;Closed&gt; is a different constructed generic type under each action.
    /// </summary>
    public class MediationTest : AnalyticsCategory<MediationTest>
    {
        /// <summary>
        /// Every label here forwards only to the inherited LogEvent overloads; unlike the
        /// IronSource and Tapdaq groups, nothing in this action reaches MicroAnalytics or
        /// GameAnalytics, and no label takes a value except the two fetch-failure counters.
        /// </summary>
        public class HeyZapIntersistial : AnalyticsAction<HeyZapIntersistial>
        {
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
            public class ShowAd : AnalyticsLabel<ShowAd>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
            public class ShowAdFailed : AnalyticsLabel<ShowAdFailed>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
            public class Fetched : AnalyticsLabel<Fetched>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
            /// <summary>
            /// Derives from the non-generic AnalyticsLabelCustom instead of
            /// AnalyticsLabel&lt;T&gt;, and passes a label string composed per call instead of
            /// LabelName, so each counter value becomes its own label.
            /// </summary>
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    // Integer concatenation turns counter 3 into "FetchFailed3"; a negative
                    // counter gives "FetchFailed-3", and the counter is not range-checked here.
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    // Same scheme with a longer prefix: counter 0 gives "FetchFailedNoInternet0",
                    // which stays distinct from this action's plain FetchFailed labels.
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                }
            }

        }
        /// <summary>
        /// Unlike the interstitial group, the show, close and load labels here take a float and
        /// send it as an int value; Clicked and the fetch-failure labels carry no float.
        /// </summary>
        public class HeyZapRewarded : AnalyticsAction<HeyZapRewarded>
        {
            public class ShowVideo : AnalyticsLabel<ShowVideo>
            {
                public static void LogEvent(float value)
                {
                    // Convert.ToInt32 rounds to the nearest integer with ties to even: 2.7 becomes
                    // 3, 2.5 becomes 2 and 3.5 becomes 4. NaN or a value outside the Int32 range
                    // throws OverflowException before anything is logged.
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                }
            }
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                }
            }
            public class Loaded : AnalyticsLabel<Loaded>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                }
            }
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
        }
        /// <summary>
        /// This banner has only a click label, with no value and no second sink.
        /// </summary>
        public class HeyZapBanner : AnalyticsAction<HeyZapBanner>
        {

            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                }
            }
        }
        /// <summary>
        /// Each label in this group logs twice: first through the inherited LogEvent, then the same
        /// category, action and label to MicroAnalytics. A throw from the first call means
        /// MicroAnalytics never sees the event.
        /// </summary>
        public class IronSource_Interstitial : AnalyticsAction<IronSource_Interstitial>
        {
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    // Only the Closed labels of the IronSource and Tapdaq interstitial groups also
                    // write the category and action, joined by one space, to the Unity console.
                    UnityEngine.Debug.Log(CategoryName + " " + ActionName);
                    // The base-type qualification does not change which overload runs here, since
                    // Closed's own LogEvent takes no arguments and cannot match a two-argument
                    // call.
                    AnalyticsLabel<Closed>.LogEvent(CategoryName, ActionName);
                    // MicroAnalytics is given LabelName explicitly, whereas the inherited call
                    // above is passed only category and action.
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);

                }
            }

            public class ShowAd : AnalyticsLabel<ShowAd>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);

                }
            }
            public class ShowAdFailed : AnalyticsLabel<ShowAdFailed>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);

                }
            }
            public class Fetched : AnalyticsLabel<Fetched>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);

                }

            }
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    // The label string is built a second time from the same counter, so both sinks
                    // see an identical label such as "FetchFailed2".
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);

                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);

                }
            }
        }
        /// <summary>
        /// Each float label converts its value once per sink; both conversions of the same float
        /// yield the same int, so the two sinks record matching numbers.
        /// </summary>
        public class IronSource_Rewarded : AnalyticsAction<IronSource_Rewarded>
        {
            public class ShowVideo : AnalyticsLabel<ShowVideo>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    // The rounded value goes after the label, so for 2.7f MicroAnalytics gets the
                    // category, action, label and 3.
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                }
            }
            /// <summary>
            /// ShowFailed exists in the IronSource and Tapdaq rewarded groups but not in
            /// HeyZapRewarded.
            /// </summary>
            public class ShowFailed : AnalyticsLabel<ShowFailed>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                }
            }

            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                }
            }
            public class Loaded : AnalyticsLabel<Loaded>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                }
            }
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);

                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    // The counter is concatenated independently for each sink; if this label
                    // format changes, both lines must change together to keep the sinks
                    // consistent.
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }
        }
        /// <summary>
        /// Besides Clicked, this banner has an AvailableInSession label that carries no value.
        /// </summary>
        public class IronSource_Banner : AnalyticsAction<IronSource_Banner>
        {

            public class AvailableInSession : AnalyticsLabel<AvailableInSession>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);

                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                }
            }

        }
        /// <summary>
        /// Tapdaq groups send to three sinks in sequence: the inherited LogEvent, MicroAnalytics,
        /// then a GameAnalytics design event. An exception from an earlier sink skips the later
        /// ones.
        /// </summary>
        public class Tapdaq_Interstitial : AnalyticsAction<Tapdaq_Interstitial>
        {
            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent()
                {
                    UnityEngine.Debug.Log(CategoryName + " " + ActionName);
                    AnalyticsLabel<Closed>.LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    // The design event id joins the three names with colons, so names A, B and C
                    // give "A:B:C". GameAnalytics reads colon-separated parts as levels of the
                    // event hierarchy, so a colon inside any name would add a level.
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }

            public class ShowAd : AnalyticsLabel<ShowAd>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }
            public class ShowAdFailed : AnalyticsLabel<ShowAdFailed>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }
            public class Fetched : AnalyticsLabel<Fetched>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }

            }
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    // Here the third part is the composed label, so counter 4 gives an id ending
                    // in ":FetchFailed4", making each counter value a separate design event.
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, "FetchFailed" + fetchFailedCounter));
                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter));
                }
            }
        }
        /// <summary>
        /// Mirrors IronSource_Rewarded label for label and adds a GameAnalytics design event to
        /// each, including ShowFailed and both fetch-failure labels.
        /// </summary>
        public class Tapdaq_Rewarded : AnalyticsAction<Tapdaq_Rewarded>
        {
            public class ShowVideo : AnalyticsLabel<ShowVideo>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                    // GameAnalytics receives the raw float, not the rounded int: for 2.5f the
                    // first two sinks record 2 while this design event carries 2.5.
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName), value);
                }
            }
            public class ShowFailed : AnalyticsLabel<ShowFailed>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName), value);
                }
            }

            public class Closed : AnalyticsLabel<Closed>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName), value);
                }
            }
            public class Loaded : AnalyticsLabel<Loaded>
            {
                public static void LogEvent(float value)
                {
                    LogEvent(CategoryName, ActionName, Convert.ToInt32(value));
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, Convert.ToInt32(value));
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName), value);
                }
            }
            public class FetchFailed : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailed" + fetchFailedCounter);
                    // No value is attached here, so the fetch-failure design event carries only
                    // its id; the counter lives solely in the label text.
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, "FetchFailed" + fetchFailedCounter));
                }
            }
            public class FetchFailedNoInternet : AnalyticsLabelCustom
            {
                public static void LogEvent(int fetchFailedCounter)
                {
                    LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, "FetchFailedNoInternet" + fetchFailedCounter));
                }
            }
            /// <summary>
            /// Clicked takes no value, so its design event uses the overload without one, unlike
            /// the float labels of this action.
            /// </summary>
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }
        }
        /// <summary>
        /// Has the same two labels as IronSource_Banner, each also sent as a GameAnalytics design
        /// event.
        /// </summary>
        public class Tapdaq_Banner : AnalyticsAction<Tapdaq_Banner>
        {

            public class AvailableInSession : AnalyticsLabel<AvailableInSession>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    // The id follows the same colon-joined pattern as the other Tapdaq labels, so
                    // this event's name is built from the same three names the first two sinks
                    // receive.
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));

                }
            }
            public class Clicked : AnalyticsLabel<Clicked>
            {
                public static void LogEvent()
                {
                    LogEvent(CategoryName, ActionName);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
                    GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", CategoryName, ActionName, LabelName));
                }
            }

        }

    }
}
