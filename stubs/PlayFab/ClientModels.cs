// PlayFab stand-in: the client request and result models that the game's PlayFab callers use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    /// <summary>
    /// Has only FunctionResult: the real result also carries Error and Logs, so here a failed cloud
    /// script cannot be told apart from an empty result.
    /// </summary>
    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
    }
}
