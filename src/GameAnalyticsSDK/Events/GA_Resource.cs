using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events 
{
	/// <summary>
	/// Thin pass-through to the wrapper with no checks of its own.
	/// </summary>
	public static class GA_Resource 
	{
		/// <summary>
		/// Creates a resource event by type.
		/// </summary>
		/// <param name="flowType">GAResourceFlowType enum: Sink or Source</param>
		/// <param name="currency">The currency id: Gold / Coin etc.</param>
		/// <param name="amount">The amount of the resource being added or removed as a positive float.</param>
		/// <param name="itemType">The type of the resource being added or removed: Character / City / Ship etc.</param>
		/// <param name="itemId">The id the resource being added or removed: 001_City_London / Ship_03 etc.</param>
		public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) 
		{
			// Arguments are forwarded unchanged. flowType gives the direction, so amount is
			// expected to stay positive for both sinks and sources.
			GA_Wrapper.AddResourceEvent(flowType, currency, amount, itemType, itemId);
		}
	}
}
