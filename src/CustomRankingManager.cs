/*
 * Keeps daily and weekly ranking data for the signed-in player and reports scores to both
 * statistics. After login, whether signalled by PlayFabManager.OnPlayFabLoggedIn or already true
 * at Start, OnLoggedInAction makes sure a display name exists and fetches the account to learn the
 * PlayFab ID. RefreshLeaderboards then sends four requests: the top seven and three around the
 * player, for each period. Each callback stores its list and sets its loaded flag, and whichever
 * callback of a period comes second raises OnRankingLoadedSuccess. The daily around-player result
 * also picks the player's own entry and an opponent entry.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class CustomRankingManager : MonoBehaviour
{
    public enum RankingType
    {
        Daily,
        Weekly
    }

    /// <summary>
    /// Static and empty until account info arrives; SetMiniLeaderboardData matches entries against
    /// it.
    /// </summary>
    public static string PlayFabID = string.Empty;
    /// <summary>
    /// PlayerPrefs key under which the display name is kept across sessions.
    /// </summary>
    private const string LEADERBOARD_PLAYER_NAME = "LEADERBOARD_PLAYER_NAME";

    [SerializeField]
    private CustomRankingAdapter customRankingAdapter;

    private bool weeklyTopLeaderboardLoaded;
    private bool weeklyAroundLeaderboardLoaded;
    private bool dailyTopLeaderboardLoaded;
    private bool dailyAroundLeaderboardLoaded;
    /// <summary>
    /// Blocks overlapping refreshes. It is cleared when some board finishes loading, through
    /// OnRankingLoadedSuccessAction, or when a board request fails.
    /// </summary>
    private bool downloadingLeaderboards;
    [SerializeField]
    private bool rankingsEnabled = true;

    private List<PlayerLeaderboardEntry> weeklyTopLeaderboard;
    private List<PlayerLeaderboardEntry> weeklyAroundLeaderboard;
    private List<PlayerLeaderboardEntry> dailyTopLeaderboard;
    private List<PlayerLeaderboardEntry> dailyAroundLeaderboard;
    private PlayerLeaderboardEntry myLeaderboardEntry;
    private PlayerLeaderboardEntry opponentLeaderboardEntry;

    private string weeklyLeaderboardName = "Weekly Rankings";
    private string dailyLeaderboardName = "Daily Rankings";

    /// <summary>
    /// Both events start with an empty handler, so they can be invoked without a null check even
    /// when nothing else subscribed.
    /// </summary>
    public static System.Action<RankingType> OnRankingLoadedSuccess = (RankingType a) => { };
    public static System.Action OnReportScoreFailed = () => { };

    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps these static events from calling into a
        // disabled instance; OnRankingLoadedSuccessAction is how this class clears its own busy
        // flag.
        PlayFabManager.OnPlayFabLoggedIn += OnLoggedInAction;
        OnRankingLoadedSuccess += OnRankingLoadedSuccessAction;
    }

    private void OnDisable()
    {
        PlayFabManager.OnPlayFabLoggedIn -= OnLoggedInAction;
        OnRankingLoadedSuccess -= OnRankingLoadedSuccessAction;
    }

    private void Start()
    {
        // Covers a client that is already logged in when this component starts, so rankings still
        // load.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            OnLoggedInAction();
        }
    }

    public bool AreLeaderboardsLoaded(RankingType rankingType)
    {
        // A period counts as loaded only while logged in and once both its top and around-player
        // lists arrived; a failed score report resets all four flags.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            if (rankingType == RankingType.Daily)
            {
                return dailyTopLeaderboardLoaded && dailyAroundLeaderboardLoaded;
            }
            else if (rankingType == RankingType.Weekly)
            {
                return weeklyTopLeaderboardLoaded && weeklyAroundLeaderboardLoaded;
            }

            return false;
        }

        return false;
    }

    public List<PlayerLeaderboardEntry> GetTopLeaderboard(RankingType rankingType)
    {
        if (rankingType == RankingType.Daily)
        {
            return dailyTopLeaderboard;
        }
        else if (rankingType == RankingType.Weekly)
        {
            return weeklyTopLeaderboard;
        }

        return null;
    }

    public List<PlayerLeaderboardEntry> GetAroundLeaderboard(RankingType rankingType)
    {
        if (rankingType == RankingType.Daily)
        {
            return dailyAroundLeaderboard;
        }
        else if (rankingType == RankingType.Weekly)
        {
            return weeklyAroundLeaderboard;
        }

        return null;
    }

    public PlayerLeaderboardEntry GetMyLeaderboardEntry()
    {
        return myLeaderboardEntry;
    }

    public PlayerLeaderboardEntry GetOpponentLeaderboardEntry()
    {
        return opponentLeaderboardEntry;
    }

    public void RefreshLeaderboards()
    {
        // Does nothing while a refresh is running or when logged out. Each Refresh method clears
        // its loaded flag before sending, so AreLeaderboardsLoaded reports false until that list
        // returns.
        if (!downloadingLeaderboards && PlayFabClientAPI.IsClientLoggedIn())
        {
            RefreshWeeklyTopLeaderboard();
            RefreshWeeklyAroundLeaderboard();
            RefreshDailyTopLeaderboard();
            RefreshDailyAroundLeaderboard();

            downloadingLeaderboards = true;
        }
    }

    public void LogIn()
    {
        Singleton<PlayFabManager>.Instance.LoginToPlayFab();
    }

    public void SetPlayerDisplayName(string newName, PlayFabClientAPI.ProcessApiCallback<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback = null)
    {
        // The name is saved locally before the server accepts it. On success the leaderboards
        // refresh first, then the caller's callback runs; a null resultCallback leaves just the
        // refresh.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            LeaderboardPlayerName = newName;
            customRankingAdapter.SetPlayerDisplayName(newName, OnSetPlayerDisplayNameSuccess + resultCallback, errorCallback);
        }
    }

    public void ReportScore(int value)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            // The same value goes to both boards as separate requests. Each success triggers its
            // own refresh, past the busy flag, so the last refresh sees both scores.
            customRankingAdapter.ReportRecord(value, weeklyLeaderboardName, OnReportScoreSuccess, OnReportScoreFailedCallback);
            customRankingAdapter.ReportRecord(value, dailyLeaderboardName, OnReportScoreSuccess, OnReportScoreFailedCallback);
        }
    }

    public string GetLeaderboardPlayerName()
    {
        return LeaderboardPlayerName;
    }

    private void OnLoggedInAction()
    {
        if (rankingsEnabled)
        {
            // PlayerPrefs returns an empty string when no name was ever saved, which triggers a
            // generated one.
            if (LeaderboardPlayerName.Length == 0)
            {
                GenerateAndSetDefaultNickname();
            }

            customRankingAdapter.GetAccountInfo(OnGetAccountInfoSuccessAction);
        }
    }

    private void OnGetAccountInfoSuccessAction(GetAccountInfoResult result)
    {
        // Stored before the refresh because SetMiniLeaderboardData looks the player up by this ID.
        PlayFabID = result.AccountInfo.PlayFabId;

        RefreshLeaderboards();
    }

    /// <summary>
    /// A rejected name goes to OnGenerateAndSetDefaultNicknameError, which tries again with a fresh
    /// random name for as long as the client stays logged in.
    /// </summary>
    private void GenerateAndSetDefaultNickname()
    {
        LeaderboardPlayerName = CommonMethods.GetRandomNickname();
        SetPlayerDisplayName(LeaderboardPlayerName, null, OnGenerateAndSetDefaultNicknameError);
    }

    private void OnGenerateAndSetDefaultNicknameError(PlayFabError error)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            GenerateAndSetDefaultNickname();
        }
    }

    private void RefreshWeeklyTopLeaderboard()
    {
        weeklyTopLeaderboardLoaded = false;
        customRankingAdapter.GetLeaderboard(weeklyLeaderboardName, 0, 7, OnGetWeeklyTopLeaderboardCallback, OnGetLeaderboardError);
    }

    private void RefreshDailyTopLeaderboard()
    {
        dailyTopLeaderboardLoaded = false;
        customRankingAdapter.GetLeaderboard(dailyLeaderboardName, 0, 7, OnGetDailyTopLeaderboardCallback, OnGetLeaderboardError);
    }

    private void RefreshWeeklyAroundLeaderboard()
    {
        weeklyAroundLeaderboardLoaded = false;
        // Three entries around the player are what SetMiniLeaderboardData searches for the
        // player's neighbour.
        customRankingAdapter.GetLeaderboardAroundPlayer(weeklyLeaderboardName, 3, OnGetWeeklyAroundLeaderboardCallback, OnGetLeaderboardError);
    }

    private void RefreshDailyAroundLeaderboard()
    {
        dailyAroundLeaderboardLoaded = false;
        customRankingAdapter.GetLeaderboardAroundPlayer(dailyLeaderboardName, 3, OnGetDailyAroundLeaderboardCallback, OnGetLeaderboardError);
    }

    private void OnGetWeeklyTopLeaderboardCallback(GetLeaderboardResult result)
    {
        weeklyTopLeaderboard = result.Leaderboard;
        weeklyTopLeaderboardLoaded = true;

        // Whichever of the two weekly callbacks arrives second raises the event, so it fires once
        // per completed pair regardless of arrival order.
        if (weeklyAroundLeaderboardLoaded)
        {
            OnRankingLoadedSuccess(RankingType.Weekly);
        }
    }

    private void OnGetDailyTopLeaderboardCallback(GetLeaderboardResult result)
    {
        dailyTopLeaderboard = result.Leaderboard;
        dailyTopLeaderboardLoaded = true;

        if (dailyAroundLeaderboardLoaded)
        {
            OnRankingLoadedSuccess(RankingType.Daily);
        }
    }

    private void OnGetWeeklyAroundLeaderboardCallback(GetLeaderboardAroundPlayerResult result)
    {
        weeklyAroundLeaderboard = result.Leaderboard;
        weeklyAroundLeaderboardLoaded = true;

        if (weeklyTopLeaderboardLoaded)
        {
            OnRankingLoadedSuccess(RankingType.Weekly);
        }
    }

    private void OnGetDailyAroundLeaderboardCallback(GetLeaderboardAroundPlayerResult result)
    {
        dailyAroundLeaderboard = result.Leaderboard;
        dailyAroundLeaderboardLoaded = true;

        // Runs before the event so listeners already see the updated own and opponent entries.
        SetMiniLeaderboardData();

        if (dailyTopLeaderboardLoaded)
        {
            OnRankingLoadedSuccess(RankingType.Daily);
        }
    }

    /// <summary>
    /// Picks the player's own entry from the daily around-player list and, as opponent, the entry
    /// ranked just above. Positions are zero-based: with entries at positions 4, 5, 6 and the
    /// player at 5 (index 1), the opponent is position 4. When the player is at index 0 and
    /// position 0, first overall, the opponent is the next entry, or null if the list holds only
    /// one. Any other index-0 case gives null, and if the player is absent Find returns null,
    /// IndexOf gives -1 and the opponent is null.
    /// </summary>
    private void SetMiniLeaderboardData()
    {
        if (dailyAroundLeaderboard != null && dailyAroundLeaderboard.Count > 0)
        {
            myLeaderboardEntry = dailyAroundLeaderboard.Find(x => x.PlayFabId == PlayFabID);

            if (dailyAroundLeaderboard.IndexOf(myLeaderboardEntry) > 0)
            {
                opponentLeaderboardEntry = dailyAroundLeaderboard[dailyAroundLeaderboard.IndexOf(myLeaderboardEntry) - 1];
            }
            else if (dailyAroundLeaderboard.IndexOf(myLeaderboardEntry) == 0 && myLeaderboardEntry.Position == 0)
            {
                if (dailyAroundLeaderboard.Count > 1)
                {
                    opponentLeaderboardEntry = dailyAroundLeaderboard[1];
                }
                else
                {
                    opponentLeaderboardEntry = null;
                }
            }
            else
            {
                opponentLeaderboardEntry = null;
            }
        }
        else
        {
            myLeaderboardEntry = null;
            opponentLeaderboardEntry = null;
        }
    }

    private void OnSetPlayerDisplayNameSuccess(UpdateUserTitleDisplayNameResult result)
    {
        RefreshLeaderboards();
    }

    private void OnReportScoreSuccess(UpdatePlayerStatisticsResult result)
    {
        // Clearing the busy flag lets this refresh run even while another is in flight, so the
        // lists reflect the newly written score.
        downloadingLeaderboards = false;
        RefreshLeaderboards();
    }

    private void OnGetLeaderboardError(PlayFabError error)
    {
        // Clears the busy flag so a failed request does not block later refreshes.
        downloadingLeaderboards = false;
    }

    private void OnReportScoreFailedCallback(PlayFabError error)
    {
        // Marks both periods as not loaded so AreLeaderboardsLoaded returns false until a later
        // refresh; the cached lists themselves are kept.
        dailyAroundLeaderboardLoaded = false;
        dailyTopLeaderboardLoaded = false;
        weeklyAroundLeaderboardLoaded = false;
        weeklyTopLeaderboardLoaded = false;

        OnReportScoreFailed();
    }

    private string LeaderboardPlayerName
    {
        get
        {
            return PlayerPrefs.GetString(LEADERBOARD_PLAYER_NAME, string.Empty);
        }

        set
        {
            PlayerPrefs.SetString(LEADERBOARD_PLAYER_NAME, value);
        }
    }

    private void OnRankingLoadedSuccessAction(RankingType rankingType)
    {
        downloadingLeaderboards = false;
    }
}
