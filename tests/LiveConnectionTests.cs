using System;
using System.IO;
using System.Linq;
using Xunit;
using static RealTime;

// J03, the live connection: the menu against the stand-in server keeps its socket, sends the
// session id and heartbeats, and shows the credits that the server pushes.
public class LiveConnectionTests : AgainstTheServer
{
    [Fact]
    public void TheSocketSendsTheSessionAndHeartbeatsAndACreditsPushShowsOnTheTopBar()
    {
        // In real time, as the client reads the socket every 0.1 s and beats every 10 s, while
        // the server spaces its sends.
        GameHost.Start("GeneratedMenu");
        Settle(_ =>
        {
            lock (server.Socket.Connections)
            {
                return server.Socket.Connections.Any(c => c.Heartbeats > 0 && server.Customer(c.CustomerID)?.Online == true);
            }
        });
        int customer = GameManager.instance.gameData.clubData.customerID;
        SocketConnection connection = server.Socket.Connections.Single(c => c.CustomerID == customer);
        Assert.True(connection.Heartbeats > 0);
        Assert.True(server.Customer(customer).Online);

        Assert.True(server.GiveCredits(customer, 150));
        Settle(_ => GameHost.Run("show OverlayCanvas/TopBar2(Clone)/TopBarLayer2").Contains("TopBarCoinsText: \"250\""));
        Assert.Contains("TopBarCoinsText: \"250\"", GameHost.Run("show OverlayCanvas/TopBar2(Clone)/TopBarLayer2"));
    }
}
