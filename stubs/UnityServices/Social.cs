// Stand-in for Unity's social platforms (UnityEngine.Social, UnityEngine.SocialPlatforms and its
// GameCenter namespace): a sign-in service that can't be had here. The local user is not signed in until
// the code calls Authenticate, which signs in this machine's user.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class LocalUser : ILocalUser
    {
        public string id { get; private set; }
        public string userName { get; private set; }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            id = "local";
            userName = Environment.UserName;
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // The game imports this namespace and calls nothing in it.
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active = new SocialPlatforms.Local();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}
