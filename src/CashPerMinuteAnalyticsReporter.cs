/*
 * Keeps per-car totals of gameplay seconds and earned cash in PlayerPrefs, and reports cash per
 * minute for the previous car when a new best car is bought. A coroutine adds a second to the
 * stored session time each second the game is in Gameplay, and that time resets when a session
 * starts. AddCashPerMinuteData, called from elsewhere, adds the session's time and cash to the
 * totals, but only while the selected car is the best owned one.
 */
using System.Collections;
using UnityEngine;

public class CashPerMinuteAnalyticsReporter : Singleton<CashPerMinuteAnalyticsReporter>
{
    /// <summary>
    /// Each key gets "-" and the car index appended, giving one PlayerPrefs entry per car.
    /// </summary>
    private const string SECONDS_SPENT_IN_GAME_IN_CAR = "SECONDS_SPENT_IN_GAME_IN_CAR";
    private const string CASH_EARNED_IN_GAME_IN_CAR = "CASH_EARNED_IN_GAME_IN_CAR";



    private void Start()
    {
        StartCoroutine(CounterCoroutine());
    }

    private void OnEnable()
    {
        StoreManager.OnCarBought += ReportWhenCarBought;
        GameplayManager.OnSessionStarted += ResetOneGameplayTime;
    }

    private void OnDisable()
    {
        StoreManager.OnCarBought -= ReportWhenCarBought;
        GameplayManager.OnSessionStarted -= ResetOneGameplayTime;
    }

    /// <summary>
    /// The state is checked once per second, so a second counts only if the state is Gameplay when
    /// the wait ends.
    /// </summary>
    private IEnumerator CounterCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (GameManager.Instance.CurrentState == GameManager.GameState.Gameplay)
            {
                PlayerPrefsAdapter.OneGameplayTime += System.TimeSpan.FromSeconds(1f);
            }
        }
    }

    private void ReportWhenCarBought(CarDefinitions.CarEnum boughtCarEnum)
    {
        int boughtCarBestIndex = PrefabReferences.Instance.CarStatsDB.GetCarIndex(boughtCarEnum);
        int bestOwnedCarBestIndex = PrefabReferences.Instance.CarStatsDB.GetBestOwnedCarIndex();
        // Buying a car ranked below the best owned car logs nothing.
        bool boughtBestCar = boughtCarBestIndex == bestOwnedCarBestIndex;
        if (boughtBestCar)
        {
            // The report covers the car one index below the bought one. Buying index 0 gives -1,
            // whose keys read 0 seconds, so CarNotPlayed is logged.
            int previousCarIndex = boughtCarBestIndex - 1;
            int secondsSpent = GetSecondsSpentInGameInCar(previousCarIndex);
            int cashEarned = GetCashEarnedInGameInCar(previousCarIndex);
            if (secondsSpent > 0)
            {
                // Integer arithmetic truncates: 450 cash over 300 seconds gives 450 * 60 / 300 =
                // 90 per minute.
                int cashPerMinute = (cashEarned * 60) / secondsSpent;
                SelbeDor.Economy.CashPerMinuteInGame.LogAll(previousCarIndex, cashPerMinute, GetBucketLength(previousCarIndex));
            }
            else
            {
                SelbeDor.Economy.CashPerMinuteInGame.CarNotPlayed.LogEvent(previousCarIndex);
            }
        }
    }

    public void AddCashPerMinuteData()
    {
        int bestOwnedCarIndex = PrefabReferences.Instance.CarStatsDB.GetBestOwnedCarIndex();
        int selectedCarIndex = PrefabReferences.Instance.CarStatsDB.GetCarIndex(PlayerPrefsAdapter.SelectedCar);
        bool selectedBestCar = selectedCarIndex == bestOwnedCarIndex;
        if (selectedBestCar)
        {
            // Free-gift and interstitial cash are excluded. For example, 1000 session cash with
            // 200 from the gift and 100 from interstitials adds 700.
            int cashEarned = ScoreCounter.Instance.SessionCash - (ScoreCounter.Instance.CashFromFreeGift + ScoreCounter.Instance.CashFromInterstitial);
            AddSecondsSpentInGameInCar(selectedCarIndex, Mathf.RoundToInt((float)PlayerPrefsAdapter.OneGameplayTime.TotalSeconds));
            AddCashEarnedInGameInCar(selectedCarIndex, cashEarned);

            DL.Log("AnalyticsDebug. CashPerMinuteAnalyticsReporter. Car-" + CommonMethods.GetSelbeDorOrder(selectedCarIndex + 1));
            DL.Log("AnalyticsDebug. CashPerMinuteAnalyticsReporter. Cash: " + cashEarned);
            DL.Log("AnalyticsDebug. CashPerMinuteAnalyticsReporter. Time: " + PlayerPrefsAdapter.OneGameplayTime.TotalMinutes);
        }
    }

    private void ResetOneGameplayTime()
    {
        PlayerPrefsAdapter.OneGameplayTime = System.TimeSpan.FromHours(0);
    }

    /// <summary>
    /// Index 2 gives 50, and out-of-range indices such as -1 or 11 fall back to the last entry,
    /// 150.
    /// </summary>
    private int GetBucketLength(int carIndex)
    {
        int[] bucketsSequence = { 10, 30, 50, 40, 50, 75, 100, 100, 150, 150, 150 };
        return carIndex >= 0 && carIndex < bucketsSequence.Length
            ? bucketsSequence[carIndex]
            : bucketsSequence[bucketsSequence.Length - 1];
    }

    #region Adding data

    /// <summary>
    /// The total is increased rather than overwritten, so it grows over every session played while
    /// that car was the best owned one.
    /// </summary>
    private void AddSecondsSpentInGameInCar(int carIndex, int seconds)
    {
        PlayerPrefs.SetInt(SECONDS_SPENT_IN_GAME_IN_CAR + "-" + carIndex, GetSecondsSpentInGameInCar(carIndex) + seconds);
    }

    private int GetSecondsSpentInGameInCar(int carIndex)
    {
        return PlayerPrefs.GetInt(SECONDS_SPENT_IN_GAME_IN_CAR + "-" + carIndex, 0);
    }

    private void AddCashEarnedInGameInCar(int carIndex, int cash)
    {
        PlayerPrefs.SetInt(CASH_EARNED_IN_GAME_IN_CAR + "-" + carIndex, GetCashEarnedInGameInCar(carIndex) + cash);
    }

    private int GetCashEarnedInGameInCar(int carIndex)
    {
        return PlayerPrefs.GetInt(CASH_EARNED_IN_GAME_IN_CAR + "-" + carIndex, 0);
    }

    #endregion
}
