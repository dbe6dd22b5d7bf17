// Stand-in for the AppsFlyer SDK: an attribution service that can't be had here; the events it is given
// go nowhere.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appleAppId)
    {
    }

    public static void init(string devKey)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void setCustomerUserID(string id)
    {
    }

    public static void trackEvent(string eventName, string eventValue)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
