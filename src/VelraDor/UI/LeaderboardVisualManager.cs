using UnityEngine;

namespace VelraDor.UI
{
    /// <summary>
    /// The leaderboard entries screen; the tier panel only shows and hides its GameObject.
    /// </summary>
    public class LeaderboardVisualManager : MonoBehaviour
    {
    }
}
