/// <summary>
/// The session's score and cash; the cash includes the free-gift and interstitial parts, which are
/// also counted on their own. All go back to 0 when a session starts.
/// </summary>
public class ScoreCounter : Singleton<ScoreCounter>
{
    public int CurrentScore { get; set; }
    public int SessionCash { get; set; }
    public int CashFromFreeGift { get; set; }
    public int CashFromInterstitial { get; set; }

    public int GetScore()
    {
        return CurrentScore;
    }

    protected override void Awakened()
    {
        GameplayManager.OnSessionStarted += ResetSession;
    }

    private void OnDestroy()
    {
        GameplayManager.OnSessionStarted -= ResetSession;
    }

    private void ResetSession()
    {
        CurrentScore = 0;
        SessionCash = 0;
        CashFromFreeGift = 0;
        CashFromInterstitial = 0;
    }
}
