using CA;

namespace SelbeDor
{
    /// <summary>
    /// Economy events: how much cash per minute of driving each car earns, reported when the
    /// player moves on to a better car.
    /// </summary>
    public class Economy : AnalyticsCategory<Economy>
    {
        public class CashPerMinuteInGame : AnalyticsAction<CashPerMinuteInGame>
        {
            /// <summary>
            /// Reports a car's cash per minute to both sinks (see Bucket).
            /// </summary>
            public static void LogAll(int carIndex, int cashPerMinute, int bucketLength)
            {
                Bucket.LogEvent(carIndex, cashPerMinute, bucketLength);
            }

            /// <summary>
            /// The label names the car and the range of bucketLength its figure falls in, e.g. car
            /// index 2 with 130 cash per minute and buckets of 50 gives "Car-03_100-150"; the exact
            /// figure goes to MicroAnalytics as the value.
            /// </summary>
            public class Bucket : AnalyticsLabelCustom
            {
                public static void LogEvent(int carIndex, int cashPerMinute, int bucketLength)
                {
                    int from = cashPerMinute / bucketLength * bucketLength;
                    string label = "Car-" + CommonMethods.GetSelbeDorOrder(carIndex + 1) + "_" + from + "-" + (from + bucketLength);
                    LogEvent(CategoryName, ActionName, label);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, label, cashPerMinute);
                }
            }

            /// <summary>
            /// A car left behind without a second of driving; the value is its order as in the
            /// "Car-NN" labels (0 when there was no car before the bought one).
            /// </summary>
            public class CarNotPlayed : AnalyticsLabel<CarNotPlayed>
            {
                public static void LogEvent(int carIndex)
                {
                    LogEvent(CategoryName, ActionName, carIndex + 1);
                    MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, carIndex + 1);
                }
            }
        }
    }
}
