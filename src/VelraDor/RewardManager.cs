using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelraDor
{
    /// <summary>
    /// The cash rewards of each leaderboard tier, by finishing place brackets, from its serialized table.
    /// </summary>
    public class RewardManager : Singleton<RewardManager>
    {
        [SerializeField]
        private List<TierRewards> tierRewards;

        public TierReward GetReward(int tier, int index)
        {
            return tierRewards[tier].rewards[index];
        }
    }

    /// <summary>
    /// The reward brackets of one tier.
    /// </summary>
    [Serializable]
    public class TierRewards
    {
        public List<TierReward> rewards;
    }

    /// <summary>
    /// Cash for finishing between minPlace and maxPlace (inclusive).
    /// </summary>
    [Serializable]
    public class TierReward
    {
        public int minPlace;
        public int maxPlace;
        public int cash;

        public int GetMinPlaceWithThisReward()
        {
            return minPlace;
        }

        public int GetMaxPlaceWithThisReward()
        {
            return maxPlace;
        }

        public int GetCashValue()
        {
            return cash;
        }
    }
}
