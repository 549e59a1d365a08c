using System;

namespace JalvoVio.Internal.Ads
{
    /// <summary>
    /// A rewarded video network. Check IsReady before ShowRewardAd: not every network calls back
    /// when it has nothing to show.
    /// </summary>
    public interface IRewardAd
    {
        bool IsReady { get; }
        void InitializeAndRequest(string id);
        void ShowRewardAd(string placement, Action<bool> onFinishCallback);
    }
}
