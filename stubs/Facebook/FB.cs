// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a service that can't be had here. It is not
// initialised until the code initialises it, and the events it is given go nowhere.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        public static bool IsLoggedIn { get; private set; }

        // The player accepts the login.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<object> callback)
        {
            IsLoggedIn = true;
            if (callback != null) callback(null);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        // Like the SDK, logging before initialisation fails.
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init has not been called");
        }
    }
}
