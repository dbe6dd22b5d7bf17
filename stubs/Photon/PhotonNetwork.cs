// Stand-in for Photon (Photon, Photon.Realtime, ExitGames.Client.Photon): a multiplayer service that can't
// be had here. It holds one offline room on this machine: the code creates it, joins it and leaves it.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}

namespace Photon.Realtime
{
    public class Room
    {
        public string Name;
        public int PlayerCount;
        public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
    }
}

namespace Photon
{
    using Photon.Realtime;

    public static class PhotonNetwork
    {
        private static Room room;

        public static Room CurrentRoom { get; private set; }

        public static bool InRoom
        {
            get { return CurrentRoom != null; }
        }

        public static bool CreateRoom(string roomName)
        {
            if (room != null) return false;
            room = new Room { Name = roomName };
            return JoinRoom(roomName);
        }

        public static bool JoinRoom(string roomName)
        {
            if (room == null || room.Name != roomName || InRoom) return false;
            room.PlayerCount++;
            CurrentRoom = room;
            return true;
        }

        public static void LeaveRoom()
        {
            if (!InRoom) return;
            if (--room.PlayerCount == 0) room = null;
            CurrentRoom = null;
        }
    }
}
