using System.Collections.Generic;
using UnityEngine;

namespace VelraDor
{
    /// <summary>
    /// Runs the custom leaderboards: talks to the server through LeaderboardsProtocolImp (pumped
    /// every frame) and gives the UI the user and the tiers.
    /// </summary>
    public class LeaderboardsManager : MonoBehaviour
    {
        public static LeaderboardsUserManager LeaderboardUserManager { get; private set; }
        public static TierDataProvider TierDataProvider { get; private set; }

        [SerializeField]
        private string hostname = "http://127.0.0.1:5080";
        [SerializeField]
        private string secureSalt;
        [SerializeField]
        private float requestTimeout = 3f;
        /// <summary>
        /// The tier screens show the tiers of the first definition.
        /// </summary>
        [SerializeField]
        private List<LeaderboardDefinition> leaderboardDefinitions;

        private LeaderboardsProtocol protocol;

        private void Awake()
        {
            protocol = new LeaderboardsProtocolImp();
            protocol.Init(new FormPostHttpExecutor(requestTimeout), hostname, secureSalt);

            TierDataProvider = new TierDataProvider(leaderboardDefinitions[0].tiers);
            LeaderboardUserManager = new LeaderboardsUserManager(protocol);
        }

        private void Update()
        {
            protocol.Update();
        }
    }
}
