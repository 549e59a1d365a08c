using UnityEngine;

/// <summary>
/// Gives the start screen the platform's sign-in, leaderboards and achievements (Social API).
/// </summary>
public class RankingCloudAdapter : Singleton<RankingCloudAdapter>
{
    public SocialRankingCloud p_rankingInstance { get; } = new SocialRankingCloud();
}

/// <summary>
/// The platform ranking service reached through UnityEngine.Social.
/// </summary>
public class SocialRankingCloud
{
    public bool p_IsAuthenticated
    {
        get { return Social.localUser.authenticated; }
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (!success)
            {
                Debug.LogWarning("Social login failed");
            }
        });
    }

    public void ShowLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
