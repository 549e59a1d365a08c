/*
 * Records when leaderboards open; the start value of -100 lies well before any real timestamp.
 */
using UnityEngine;

public class LeaderboardFix : MonoBehaviour
{
    private float leaderboardOpenTime = -100.0f;
    private AppleRemoteController appleController;
    private bool leaderboardOpened;
    private int focusFalseCounter;
    
    public void OnLeaderboardsOpen()
    {
        // Unscaled time keeps running while timeScale is zero.
        leaderboardOpenTime = Time.unscaledTime;
    }
}
