/*
 * Shows one ranking type's leaderboard in a panel with three states: content, loading or error. It
 * subscribes once to static CustomRankingManager events. Each refresh runs on enable, on log-in,
 * on a matching ranking load or on a failed score report. A refresh either fills the entry rows
 * from the cached top and around-player lists, or shows the loading screen and starts a one-shot
 * timeout check. A player ranked in the first six sees seven top rows; any other player sees three
 * top rows plus three around-player rows, and a pair of GameObjects toggles between the two
 * layouts.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

public class RankingEntryItemsManager : MonoBehaviour
{
    /// <summary>
    /// Seconds the loading screen stays up before CheckIfIsError may replace it with the error
    /// screen.
    /// </summary>
    private const float TIMEOUT = 3f;
    [SerializeField] private CustomRankingManager.RankingType rankingType = default;
    [SerializeField] private RankingEntryItem[] rankingEntryItems = default;
    [SerializeField] private GameObject itemToTurnOffWhenLowPosition = default;
    [SerializeField] private GameObject itemToTurnOnWhenLowPosition = default;
    [SerializeField] private Color normalColor = default;
    [SerializeField] private Color highlightedColor = default;
    [SerializeField] private GameObject contentScreen = default;
    [SerializeField] private GameObject loadingScreen = default;
    [SerializeField] private GameObject errorScreen = default;
    
    private CustomRankingManager customRankingManager;
    /// <summary>
    /// Keeps TryInitialize from adding the event handlers twice, since both Awake and OnEnable call
    /// it.
    /// </summary>
    private bool initialized;

    private void Awake()
    {
        TryInitialize();
    }

    private void OnEnable()
    {
        TryInitialize();
        // Runs each time the panel becomes active, so cached data shows at once; otherwise loading
        // starts.
        Refresh();
    }

    private void OnDestroy()
    {
        // Handlers are removed only here and not in OnDisable, so events still refresh this panel
        // while it is inactive.
        CustomRankingManager.OnRankingLoadedSuccess -= OnRankingLoadedSuccessAction;
        CustomRankingManager.OnReportScoreFailed -= OnReportScoreFailedAction;
    }

    private void TryInitialize()
    {
        if (!initialized)
        {
            CustomRankingManager.OnRankingLoadedSuccess += OnRankingLoadedSuccessAction;
            CustomRankingManager.OnReportScoreFailed += OnReportScoreFailedAction;
            customRankingManager = Singleton<PrefabReferences>.Instance.CustomRankingManager;
            ClearDataFromEntries();
            initialized = true;
        }
    }

    public void LogIn()
    {
        customRankingManager.LogIn();
        Refresh();
    }
    
    /// <summary>
    /// The event fires for every ranking type, and only a load for this component's rankingType
    /// triggers a refresh.
    /// </summary>
    private void OnRankingLoadedSuccessAction(CustomRankingManager.RankingType loadedRankingType) {
        if (rankingType == loadedRankingType)
        {
            Refresh();
        }
    }

    private void OnReportScoreFailedAction()
    {
        Refresh();
    }

    private void Refresh() {
        if (AreLeaderboardsLoaded())
        {
            RefreshLeaderboard();
            ShowScreen(contentScreen);
        }
        else
        {
            StartLoading();
        }
    }
    
    private bool AreLeaderboardsLoaded() {
        return customRankingManager.AreLeaderboardsLoaded(rankingType);
    }

    private void StartLoading()
    {
        ShowScreen(loadingScreen);
        // When a check is already pending, it is not scheduled again, so repeated refreshes during
        // loading neither push the timeout back nor stack checks.
        if (!IsInvoking(nameof(CheckIfIsError)))
        {
            Invoke(nameof(CheckIfIsError), TIMEOUT);
        }
    }

    private void CheckIfIsError()
    {
        // If the data arrived within the timeout, Refresh has already shown the content and
        // nothing happens here; otherwise the error screen replaces the loading screen.
        if (!AreLeaderboardsLoaded())
        {
            ShowScreen(errorScreen);
        }
    }
    
    private void RefreshLeaderboard() {
        var topLeaderboard = customRankingManager.GetTopLeaderboard(rankingType);
        var aroundLeaderboard = customRankingManager.GetAroundLeaderboard(rankingType);
        if (topLeaderboard != null && topLeaderboard.Count > 0)
        {
            if (aroundLeaderboard != null && aroundLeaderboard.Count > 0)
            {
                var playerPosition = GetPlayerPositionInLeaderboard(aroundLeaderboard);
                // The position is one-based. For example, a PlayFab Position of 4 becomes rank 5,
                // which falls in this branch, so the player appears among the seven top rows.
                if (playerPosition >= 1 && playerPosition <= 6)
                {
                    // Player in Top6
                    AdjustDotsAndEntry(true);
                    FillLeaderboardEntries(topLeaderboard, 0, rankingEntryItems, 0, 7);
                }
                else
                {
                    // Player not in top6, Top 3 and player around
                    AdjustDotsAndEntry(false);
                    // For example, for a player at rank 20, rows 0-2 get the top three entries and
                    // rows 4-6 get the first three around-player entries; neither call writes row
                    // 3.
                    FillLeaderboardEntries(topLeaderboard, 0, rankingEntryItems, 0, 3);
                    FillLeaderboardEntries(aroundLeaderboard, 0, rankingEntryItems, 4, 3);
                }
                return;
            }
            
            // Player is not in leaderboard so we remove the dots and show only the Top7
            AdjustDotsAndEntry(true);
            FillLeaderboardEntries(topLeaderboard, 0, rankingEntryItems, 0, 7);
            return;
        }
        
        // With no top entries, every row is hidden, yet Refresh still switches to the content
        // screen.
        AdjustDotsAndEntry(true);
        HideEntries();
    }

    private void HideEntries()
    {
        foreach (var rankingEntryItem in rankingEntryItems) {
            rankingEntryItem.gameObject.SetActive(false);
        }
    }

    private void FillLeaderboardEntries(List<PlayerLeaderboardEntry> leaderboard, int leaderboardStart, RankingEntryItem[] entryItems, int entryItemsStart,
        int ammountToFill) {
        
        if(leaderboard == null) {
            Debug.LogError("PlayFab. NoLeaderboardFound");
            return;
        }

        if(leaderboard.Count == 0) {
            Debug.LogError("PlayFab. EmptyLeaderboard");
            return;
        }

        // Caps the writes at the list length. For example, filling 7 rows from a 4-entry list
        // writes rows start to start+3 and deactivates the other three. entryItems needs at least
        // entryItemsStart + ammountToFill slots.
        var amountToPass = Mathf.Min(ammountToFill, leaderboard.Count);
        for (var i = 0; i < amountToPass; i++) {
            entryItems[i + entryItemsStart].gameObject.SetActive(true);
            var result = leaderboard[i + leaderboardStart];
            var isPlayer = result.PlayFabId == CustomRankingManager.PlayFabID;
            // Position is zero-based and is shown plus one; the local player's row gets
            // highlightedColor.
            entryItems[i + entryItemsStart].SetValues(result.Position + 1, result.DisplayName, result.StatValue, isPlayer ? highlightedColor : normalColor);
        }
        for (var i = amountToPass; i < ammountToFill; i++) {
            entryItems[i + entryItemsStart].gameObject.SetActive(false);
        }
    }
    
    private void AdjustDotsAndEntry(bool isPlayerInTop) {
        itemToTurnOffWhenLowPosition.SetActive(isPlayerInTop);
        itemToTurnOnWhenLowPosition.SetActive(!isPlayerInTop);
    }

    private int GetPlayerPositionInLeaderboard(List<PlayerLeaderboardEntry> leaderboard)
    {
        foreach (var entry in leaderboard) {
            if(entry.PlayFabId == CustomRankingManager.PlayFabID) {
                // Gives a one-based rank, or -1 when the local player's id is missing, which
                // RefreshLeaderboard handles as outside the top six.
                return entry.Position + 1;
            }
        }
        return -1;
    }
    
    private void ClearDataFromEntries()
    {
        foreach (var rankingEntryItem in rankingEntryItems) {
            rankingEntryItem.Clear();
        }
    }
    
    private void ShowScreen(GameObject screenToShow)
    {
        // Turns all three panels off first, so only the requested one is active afterwards.
        contentScreen.SetActive(false);
        loadingScreen.SetActive(false);
        errorScreen.SetActive(false);
        screenToShow.SetActive(true);
    }
}
