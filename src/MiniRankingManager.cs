/*
 * Shows a two-row daily comparison between the player and the opponent chosen by
 * CustomRankingManager. CreateLeaderboard copies both entries into a local snapshot, and
 * SetLeaderboard fills two RankingEntryItem rows from it. Before a session the rows follow rank
 * order; after one, the player's record is raised to the current score and, on request, the
 * positions are swapped once the opponent is beaten. Copying keeps later refreshes of the
 * manager's entries from changing the snapshot.
 */
using PlayFab.ClientModels;
using UnityEngine;

public class MiniRankingManager : MonoBehaviour
{
    [SerializeField]
    private Color normalColor;

    [SerializeField]
    private Color highlightedColor;

    private PlayerLeaderboardEntry myLeaderboard;
    private PlayerLeaderboardEntry opponentLeaderboard;

    public PlayerLeaderboardEntry MyLeaderboard
    {
        get
        {
            return myLeaderboard;
        }
    }

    public PlayerLeaderboardEntry OpponentLeaderboard
    {
        get
        {
            return opponentLeaderboard;
        }
    }

    public bool CanShowLeaderboard()
    {
        return Singleton<PrefabReferences>.Instance.CustomRankingManager.GetMyLeaderboardEntry() != null
            && Singleton<PrefabReferences>.Instance.CustomRankingManager.GetOpponentLeaderboardEntry() != null
            && Singleton<PrefabReferences>.Instance.CustomRankingManager.AreLeaderboardsLoaded(CustomRankingManager.RankingType.Daily)
            && GameplayManager.CurrentGameMode == null;
    }

    public bool CanShowAfterSession()
    {
        return MyLeaderboard != null && OpponentLeaderboard != null;
    }

    public void CreateLeaderboard()
    {
        if (CanShowLeaderboard())
        {
            myLeaderboard = CopyObject(Singleton<PrefabReferences>.Instance.CustomRankingManager.GetMyLeaderboardEntry());
            opponentLeaderboard = CopyObject(Singleton<PrefabReferences>.Instance.CustomRankingManager.GetOpponentLeaderboardEntry());
        }
    }

    /// <summary>
    /// Copies only the four fields this class reads, so edits to the copy never reach the manager's
    /// cached entry.
    /// </summary>
    private PlayerLeaderboardEntry CopyObject(PlayerLeaderboardEntry player)
    {
        return new PlayerLeaderboardEntry
        {
            DisplayName = player.DisplayName,
            PlayFabId = player.PlayFabId,
            Position = player.Position,
            StatValue = player.StatValue
        };
    }

    private void SetPlayerLeaderboardToItem(RankingEntryItem item, PlayerLeaderboardEntry player, Color color)
    {
        // Positions are zero-based; adding one shows position 0 as 1.
        item.SetValues(player.Position + 1, player.DisplayName, player.StatValue, color);
    }

    private void SetPlayerLeaderboardToItem(RankingEntryItem item, int position, string name, int statValue, Color color)
    {
        item.SetValues(position + 1, name, statValue, color);
    }

    private int GetCurrentRecord()
    {
        // The better of this session's score and the stored statistic: a score of 40 against a
        // stored 55 gives 55.
        return Mathf.Max(Singleton<ScoreCounter>.Instance.CurrentScore, MyLeaderboard.StatValue);
    }

    public bool IsBeatedOpponent()
    {
        // Beaten means the record tops the opponent's statistic while the player still ranks
        // below, with the larger Position. Example: player at 5 with 30, opponent at 4 with 35,
        // session score 40 gives true.
        return CanShowAfterSession() && GetCurrentRecord() > OpponentLeaderboard.StatValue && MyLeaderboard.Position > OpponentLeaderboard.Position;
    }

    public void SetLeaderboard(RankingEntryItem firstItem, RankingEntryItem SecondItem, bool afterSession, bool updatePosition = false)
    {
        // Both rows come from the snapshot, so nothing is shown until CreateLeaderboard took one.
        if (CanShowLeaderboard() && CanShowAfterSession())
        {
            if (afterSession)
            {
                PlayerLeaderboardEntry myLeaderboardCopy = CopyObject(MyLeaderboard);
                PlayerLeaderboardEntry opponentLeaderboardCopy = CopyObject(OpponentLeaderboard);

                // Copies are edited so the snapshot keeps its original values for later calls.
                myLeaderboardCopy.StatValue = GetCurrentRecord();

                //You beated opponent
                if (IsBeatedOpponent() && updatePosition)
                {
                    // In the example above the player moves from 5 to 4 and the opponent to 5,
                    // shown as 5 and 6; the opponent still fills the first row.
                    myLeaderboardCopy.Position--;
                    opponentLeaderboardCopy.Position++;
                }

                SetPlayerLeaderboardToItem(firstItem, opponentLeaderboardCopy, normalColor);
                SetPlayerLeaderboardToItem(SecondItem, myLeaderboardCopy, highlightedColor);
            }
            else
            {
                //Normal loss
                if (MyLeaderboard.Position > OpponentLeaderboard.Position)
                {
                    SetPlayerLeaderboardToItem(firstItem, OpponentLeaderboard, normalColor);
                    SetPlayerLeaderboardToItem(SecondItem, MyLeaderboard, highlightedColor);
                }
                else
                {
                    //Normal win
                    SetPlayerLeaderboardToItem(firstItem, MyLeaderboard, highlightedColor);
                    SetPlayerLeaderboardToItem(SecondItem, OpponentLeaderboard, normalColor);
                }
            }
        }
    }
}
