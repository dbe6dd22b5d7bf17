using UnityEngine;

/// <summary>
/// The device's push notifications (on "NotificationManager"), started once the player is logged
/// in. The device's push service is outside this build, so starting only logs.
/// </summary>
public class PushNotifications : MonoBehaviour
{
    public void Startup()
    {
        Util.DebugLog("###PushNotifications.Startup()");
    }
}
