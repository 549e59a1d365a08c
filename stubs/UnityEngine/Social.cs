// Sign-in stand-in (the engine's Social API): a local player signs in at once; the platform screens are only printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; private set; } = new LocalPlayer();

        // A new run of the game starts signed out.
        internal static void ResetForHost()
        {
            localUser = new LocalPlayer();
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Social] would open the leaderboards screen");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("[Social] would open the achievements screen");
        }

        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[Social] local player signed in");
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
