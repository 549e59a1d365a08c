/*
 * Forwards session, item, transaction and event logging calls to a GoogleAnalyticsV4 component on
 * the same GameObject. Awake stores that component in a static reference, so Awake must run before
 * any other method here is called.
 */
using UnityEngine;

public class CrossPlatformAnalytics : MonoBehaviour{

	/// <summary>
	/// Being static, this reference is shared by every instance, and each instance's Awake
	/// overwrites it.
	/// </summary>
	private static GoogleAnalyticsV4 googleAnalyticsV4;

	private void Awake()
	{
		// GetComponent searches only this GameObject and returns null when it has no
		// GoogleAnalyticsV4.
		googleAnalyticsV4 = GetComponent<GoogleAnalyticsV4>();
	}

	/*********** GENERICS ************/
	public void StartSession (){
		googleAnalyticsV4.StartSession();  
	}
	
	public void DispatchHits (){
		googleAnalyticsV4.DispatchHits();  
	}
	
	/*********** EVENT TRACKING ************/
	public void LogItem (string transactionID, string itemName, string sku, string categoryName, double price, long quantity)
	{
        googleAnalyticsV4.LogItem(transactionID, itemName, sku, categoryName, price, quantity);
	}
	
	/// <summary>
	/// Same as the overload above, plus a currency code that is passed through unchanged.
	/// </summary>
	public void LogItem (string transactionID, string itemName, string SKU, string categoryName, double price, long quantity, string currencyCode)
	{
        googleAnalyticsV4.LogItem(transactionID, itemName, SKU, categoryName, price, quantity, currencyCode);
	}
	
	public void LogTransaction (string transactionID, string AffiliationName, double revenue, double tax, double shipping)
	{
        googleAnalyticsV4.LogTransaction(transactionID, AffiliationName, revenue, tax, shipping);
	}
	
	/// <summary>
	/// Adds a currency code to the five-argument transaction overload.
	/// </summary>
	public void LogTransaction(string transactionID, string affilationName, double revenue, double tax, double shipping, string currencyCode)
    {
        googleAnalyticsV4.LogTransaction(transactionID, affilationName, revenue, tax, shipping, currencyCode);
    }

    public void LogEvent(string categoryName, string actionName, string bucketName, long value)
    {
        googleAnalyticsV4.LogEvent(categoryName, actionName, bucketName, value);
    }
}
