using System;
using UnityEngine;

namespace VelraDor
{
    /// <summary>
    /// The player's leaderboards user: created on the server once (its id kept in PlayerPrefs) and
    /// renamed through UpdateUser, keeping the name only when the server accepts it.
    /// </summary>
    public class LeaderboardsUserManager
    {
        private const string USER_ID = "LEADERBOARDS_USER_ID";
        private const string USER_NAME = "LEADERBOARDS_USER_NAME";

        private LeaderboardsProtocol protocol;

        public LeaderboardsUserManager(LeaderboardsProtocol protocol)
        {
            this.protocol = protocol;

            if (GetPlayerName().Length == 0)
            {
                PlayerPrefs.SetString(USER_NAME, CommonMethods.GetRandomNickname());
            }

            if (UserId.Length == 0)
            {
                CreateUser();
            }
        }

        public string GetPlayerName()
        {
            return PlayerPrefs.GetString(USER_NAME, string.Empty);
        }

        public void ChangeName(string newName, Action<bool> onResult)
        {
            protocol.UpdateUser(UserId, newName, (LeaderboardResponse<bool> response) =>
            {
                if (response.isSuccess)
                {
                    PlayerPrefs.SetString(USER_NAME, newName);
                }
                onResult(response.isSuccess);
            });
        }

        /// <summary>
        /// The id is kept only once the server has the user, so a failed creation is retried on
        /// the next run.
        /// </summary>
        private void CreateUser()
        {
            string userId = Guid.NewGuid().ToString("N");
            protocol.CreateUser(userId, GetPlayerName(), (LeaderboardResponse<bool> response) =>
            {
                if (response.isSuccess)
                {
                    PlayerPrefs.SetString(USER_ID, userId);
                }
            });
        }

        private string UserId
        {
            get { return PlayerPrefs.GetString(USER_ID, string.Empty); }
        }
    }
}
