/*
 * Lists three ad formats: interstitial 0, rewarded video 1, banner 2.
 */
namespace RenbeTix
{
    public enum CPMAdTypes
    {
        Interstitial = 0,
        RewardedVideo = 1,
        Banner = 2
    }
}
