using System;
using System.Threading;

// What comes from the server's own threads (its socket's sends, the commands it reads, and its
// replies where the frames run in real time) comes in real time, while the tests run the game's
// frames in game time.
static class RealTime
{
    // Frames run until the condition holds, given what they printed after the log given, at most
    // 20 s (a club message that the client lost comes back with the next heartbeat).
    public static string Settle(Func<string, bool> until, string log = "")
    {
        for (DateTime end = DateTime.UtcNow.AddSeconds(20); !until(log) && DateTime.UtcNow < end; Thread.Sleep(20))
        {
            log += GameHost.Run("wait 0.05");
        }
        return log;
    }
}
