using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events 
{
	/// <summary>
	/// The gameanalytics progression class.
	/// </summary>
	public static class GA_Progression 
	{
		/// <summary>
		/// Creates a new progression event with used specified progression status and progression01 string
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01) 
		{
			// Every overload funnels into CreateEvent. Unused progression levels are passed as
			// null and an absent score as null, filled from the first level onwards.
			CreateEvent(progressionStatus, progression01, null, null, null);
		}
		
		
		/// <summary>
		/// Creates a new progression event with used specified progression status, progression01 and progression02 strings
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="progression02">string for referring to a progression status.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) 
		{
			CreateEvent(progressionStatus, progression01, progression02, null, null);
		}
		
		
		/// <summary>
		/// Creates a new progression event with used specified progression status, progression01, progression02 and progression03 strings
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="progression02">string for referring to a progression status.</param>
		/// <param name="progression03">string for referring to a progression status.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03) 
		{
			CreateEvent(progressionStatus, progression01, progression02, progression03, null);
		}
		
		
		/// <summary>
		/// Creates a new progression event with used specified progression status, progression01 string and score
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="score">Value (score) - event is represented in GameAnalytics by the length of time from startProgression to compolete or failed progression.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score) 
		{
			// A call like NewEvent(status, "a", 5) resolves to this score overload, not to a
			// second progression string.
			CreateEvent(progressionStatus, progression01, null, null, score);
		}
		
		
		/// <summary>
		/// Creates a new progression event with used specified progression status, progression01, progression02 strings and score
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="progression02">string for referring to a progression status.</param>
		/// <param name="score">Value (score) - event is represented in GameAnalytics by the length of time from startProgression to compolete or failed progression.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score) 
		{
			CreateEvent(progressionStatus, progression01, progression02, null, score);
		}
		
		
		/// <summary>
		/// Creates a new progression event with used specified progression status, progression01, progression02, progression03 strings and score
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="progression02">string for referring to a progression status.</param>
		/// <param name="progression03">string for referring to a progression status.</param>
		/// <param name="score">Value (score) - event is represented in GameAnalytics by the length of time from startProgression to compolete or failed progression.</param>
		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score) 
		{
			CreateEvent(progressionStatus, progression01, progression02, progression03, score);
		}
		
		
		/// <summary>
		/// Creates the new event using the GameAnalytics wrapper, use specified progressionStatus, progression01, optional progression02, optional progression03, and optional score
		/// </summary>
		/// <param name="progressionStatus">GAProgressionStatus enum used when referring to complete or failed progression.</param>
		/// <param name="progression01">string for referring to a progression status.</param>
		/// <param name="progression02">Optional string for referring to a progression status - can be null.</param>
		/// <param name="progression03">Optional string for referring to a progression status - can be null.</param>
		/// <param name="score">Optional. Value (score) - event is represented in GameAnalytics by the length of time from startProgression to compolete or failed progression.</param>
		private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score) 
		{
			// Any score, including 0, selects the scored wrapper call. Only a null score sends the
			// plain progression event.
			if (score.HasValue) 
			{
				GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
				// Returning here makes sure each call sends exactly one event, never a scored and
				// an unscored one together.
				return;
			}
			
			GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
		}
	}
}
