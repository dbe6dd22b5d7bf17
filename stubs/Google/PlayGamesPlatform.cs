// Stand-in for Google Play Games (GooglePlayGames): a sign-in service that can't be had here. Its local
// user is not signed in until the code calls Authenticate; it gives no server auth code.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder AddOauthScope(string scope)
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            user.Authenticate(callback);
        }

        public string GetServerAuthCode()
        {
            return null;
        }
    }
}
