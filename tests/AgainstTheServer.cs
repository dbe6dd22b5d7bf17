using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test of the game against its own stand-in server, which each test starts on free ports.
public abstract class AgainstTheServer : IDisposable
{
    protected readonly GameServer server = new GameServer();

    protected AgainstTheServer()
    {
        server.Start();
        AjaxRequest.serverUrl = "http://127.0.0.1:" + server.HttpPort + "/";
    }

    public virtual void Dispose()
    {
        GameHost.Run("quit");
        server.Stop();
    }
}
