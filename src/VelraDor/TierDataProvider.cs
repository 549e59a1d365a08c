using System.Collections.Generic;
using UnityEngine;

namespace VelraDor
{
    /// <summary>
    /// The leaderboard tiers (0-based) as configured on LeaderboardsManager; the player's current tier
    /// is kept in PlayerPrefs.
    /// </summary>
    public class TierDataProvider
    {
        private const string CURRENT_TIER = "LEADERBOARD_CURRENT_TIER";

        private List<TierDefinition> tiers;

        public TierDataProvider(List<TierDefinition> tiers)
        {
            this.tiers = tiers;
        }

        public int GetCurrentTier()
        {
            return PlayerPrefs.GetInt(CURRENT_TIER, 0);
        }

        public int GetMaxTier()
        {
            return tiers.Count - 1;
        }

        public string GetTierName(int tier)
        {
            return tiers[tier].tierName;
        }

        /// <summary>
        /// A dimmed colour is the tier colour at half opacity.
        /// </summary>
        public Color GetTierColor(int tier, bool dimmed)
        {
            Color color = tiers[tier].tierColor;
            if (dimmed)
            {
                color.a *= 0.5f;
            }
            return color;
        }

        public Sprite GetCarSprite(int tier)
        {
            return tiers[tier].carSprite;
        }
    }
}
