using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelraDor
{
    /// <summary>
    /// Defines a leaderboard type, identified by its LeaderboardType enum value.
    /// </summary>
    [Serializable]
    public class LeaderboardDefinition
    {
        public LeaderboardType leaderboardType;
        /// <summary>
        /// Each leaderboard type carries its own list of tier definitions.
        /// </summary>
        public List<TierDefinition> tiers;
    }

    /// <summary>
    /// Defines a tier WITHIN a LEADERBOARD definition.
    /// </summary>
    [Serializable]
    public class TierDefinition
    {
        public string tierName;
        public Color tierColor;
        /// <summary>
        /// A lower number is stricter. With 3, finishing 1st to 3rd advances and 4th does not.
        /// </summary>
        public int advancePositionRequirement = 3; //The player must finish in this
                                                   //position (or better) to advance to the next tier
        public Sprite carSprite;

    }
}
