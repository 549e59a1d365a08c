// SDK stand-in (Google Analytics v4 plugin): the tracker component; each hit is printed as one line.
using System.Globalization;
using UnityEngine;

/// <summary>
/// Hits are only logged here, whereas the Google Analytics plugin sends them to the Analytics
/// service, so no hit is ever dispatched or counted.
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    private void Awake()
    {
        instance = this;
    }

    public void StartSession()
    {
        Debug.Log("[GA] session start");
    }

    public void DispatchHits()
    {
        Debug.Log("[GA] dispatch");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GA] event {0}/{1}/{2} {3}",
            eventCategory, eventAction, eventLabel, value));
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GA] item {0}/{1}/{2}/{3} {4} {5}",
            transID, name, sku, category, price, quantity));
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GA] item {0}/{1}/{2}/{3} {4} {5} {6}",
            transID, name, sku, category, price, quantity, currencyCode));
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GA] transaction {0}/{1} {2} {3} {4}",
            transID, affiliation, revenue, tax, shipping));
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        Debug.Log(string.Format(CultureInfo.InvariantCulture, "[GA] transaction {0}/{1} {2} {3} {4} {5}",
            transID, affiliation, revenue, tax, shipping, currencyCode));
    }
}
