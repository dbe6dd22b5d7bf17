using Facebook.Unity;

/// <summary>Starts the Facebook SDK, or tells it the app is active again.</summary>
public static class FacebookManager
{
    public static void FacebookActivate()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(FB.ActivateApp);
        }
    }
}
