using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left until a server-clock unix time as "d hh:mm:ss" in its Text, every frame.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
    private int endTime;
    private bool running;

    public void SetupTimer(int unixEndTime)
    {
        endTime = unixEndTime;
        running = true;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds + GameManager.instance.serverTimeDifference;
        TimeSpan left = TimeSpan.FromSeconds(Mathf.Max(0, endTime - now));
        GetComponent<Text>().text = (left.Days > 0 ? left.Days + Translation.GetText("string-time-Days") + " " : string.Empty) + left.ToString(@"hh\:mm\:ss");
    }
}
