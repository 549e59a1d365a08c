/*
 * Sends PlayFab client requests for account info, display-name changes, leaderboard pages and
 * statistic updates, each built from the caller's arguments. Every call attaches
 * PlayFabErrorCallback as the error delegate, combined with the caller's handler where one is
 * accepted, while the caller's result callback is passed straight through. The class keeps no
 * state, so its calls may come in any order.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thin wrapper over PlayFabClientAPI calls. Every request logs failures through
/// PlayFabErrorCallback, so callers pass an error handler only where they must act on a failure.
/// </summary>
public class CustomRankingAdapter : MonoBehaviour
{
    /// <summary>
    /// Takes no caller error handler, so a failure here only reaches PlayFabErrorCallback.
    /// </summary>
    public void GetAccountInfo(PlayFabClientAPI.ProcessApiCallback<GetAccountInfoResult> resultCallback)
    {
        GetAccountInfoRequest request = new GetAccountInfoRequest();

        PlayFabClientAPI.GetAccountInfo(request, resultCallback, PlayFabErrorCallback);
    }

    public void SetPlayerDisplayName(string newDisplayName, PlayFabClientAPI.ProcessApiCallback<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback = null)
    {
        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = newDisplayName
        };

        // Combining with a null errorCallback leaves just PlayFabErrorCallback; otherwise the
        // multicast delegate runs the formatter first, then the caller's handler.
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, resultCallback, PlayFabErrorCallback + errorCallback);
    }

    public void GetLeaderboard(string leaderboardName, int startPosition, int maxResultsCount, PlayFabClientAPI.ProcessApiCallback<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback = null)
    {
        var request = new GetLeaderboardRequest
        {
            StatisticName = leaderboardName,
            StartPosition = startPosition,
            MaxResultsCount = maxResultsCount
        };

        PlayFabClientAPI.GetLeaderboard(request, resultCallback, PlayFabErrorCallback + errorCallback);
    }

    /// <summary>
    /// Asks for maxResultsCount entries around the signed-in player instead of from a fixed start
    /// position.
    /// </summary>
    public void GetLeaderboardAroundPlayer(string leaderboardName, int maxResultsCount, PlayFabClientAPI.ProcessApiCallback<GetLeaderboardAroundPlayerResult> resultCallback, ErrorCallback errorCallback = null)
    {
        var request = new GetLeaderboardAroundPlayerRequest
        {
            StatisticName = leaderboardName,
            MaxResultsCount = maxResultsCount
        };

        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, resultCallback, PlayFabErrorCallback + errorCallback);
    }

    public void ReportRecord(int value, string leaderboardName, PlayFabClientAPI.ProcessApiCallback<UpdatePlayerStatisticsResult> resultCallback, ErrorCallback errorCallback)
    {
        StoreStats(value, leaderboardName, resultCallback, errorCallback);
    }

    /// <summary>
    /// Formats the error code and message as "ERROR: [code] -- message" and passes that text to
    /// DL.LogWarning.
    /// </summary>
    private void PlayFabErrorCallback(PlayFabError error)
    {
        DL.LogWarning(string.Format("ERROR: [{0}] -- {1}", error.Error, error.ErrorMessage));
    }

    private void StoreStats(int value, string leaderboardName, PlayFabClientAPI.ProcessApiCallback<UpdatePlayerStatisticsResult> resultCallback, ErrorCallback errorCallback)
    {
        var request = new UpdatePlayerStatisticsRequest();
        StatisticUpdate statisticUpdate = new StatisticUpdate();
        statisticUpdate.StatisticName = leaderboardName;
        statisticUpdate.Value = value;

        // The request carries a single StatisticUpdate, so each call writes one value to the one
        // statistic named leaderboardName.
        request.Statistics = new List<StatisticUpdate>();
        request.Statistics.Add(statisticUpdate);

        PlayFabClientAPI.UpdatePlayerStatistics(request, resultCallback, PlayFabErrorCallback + errorCallback);
    }
}
