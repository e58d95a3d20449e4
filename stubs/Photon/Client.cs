// Stand-in for the Photon PUN client (not Photon's code): the types and members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Reading a missing key throws KeyNotFoundException in this stub, because it inherits the
    /// Dictionary indexer. Photon's Hashtable returns null instead.
    /// </summary>
    public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }

    /// <summary>The PUN callbacks the scripts override; each comes on a later frame, from the frame loop, but for
    /// OnDisconnectedFromPhoton after Disconnect(), which comes inside that call.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnReceivedRoomListUpdate() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerUserLimit, MaxCcuReached, InternalReceiveException }

public class PhotonPlayer
{
    public string name;
    public PhotonPlayer(string name) { this.name = name; }
}

public class TypedLobby { }

public class RoomOptions
{
    public int maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class RoomInfo
{
    public string name { get; internal set; }
    public bool open = true;
    public ExitGames.Client.Photon.Hashtable customProperties { get; internal set; } = new ExitGames.Client.Photon.Hashtable();
    internal string[] lobbyKeys;
    internal int maxPlayers = 2;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;

    public int playerCount { get { return players.Count; } }

    /// <summary>What the lobby shows: only the properties listed for the lobby, where a list was given.</summary>
    internal RoomInfo LobbyView()
    {
        RoomInfo view = new RoomInfo { name = name, open = open };
        foreach (var kv in customProperties)
            if (lobbyKeys == null || lobbyKeys.Contains(kv.Key as string)) view.customProperties[kv.Key] = kv.Value;
        return view;
    }
}

public class Room : RoomInfo
{
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
    {
        foreach (var kv in properties) customProperties[kv.Key] = kv.Value;
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonHost.Send(methodName, parameters);
        if (target == PhotonTargets.All) PhotonHost.Invoke(this, methodName, parameters);
    }
}

public static class PhotonNetwork
{
    public static bool automaticallySyncScene;
    public static bool connected { get; internal set; }
    public static bool connecting { get; internal set; }
    public static bool connectedAndReady { get { return connected; } }
    public static Room room { get; internal set; }
    public static bool inRoom { get { return room != null; } }
    public static PhotonPlayer player { get; } = new PhotonPlayer(string.Empty);
    public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
    public static bool isMasterClient { get { return room != null && room.master == player; } }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    public static int countOfPlayersOnMaster { get { return connected && !inRoom ? 1 + PhotonHost.OtherPlayersOnline : PhotonHost.OtherPlayersOnline; } }
    public static int countOfPlayers { get { return countOfPlayersOnMaster + PhotonHost.rooms.Sum(r => r.playerCount); } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) return false;
        connecting = true;
        PhotonHost.Later(() =>
        {
            connecting = false;
            if (PhotonHost.Unreachable || PhotonHost.Full)
            {
                DisconnectCause cause = PhotonHost.Full ? DisconnectCause.MaxCcuReached : DisconnectCause.ExceptionOnConnect;
                PhotonHost.Callback(b => b.OnFailedToConnectToPhoton(cause));
                return;
            }
            connected = true;
            PhotonHost.EnterLobby();
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected && !connecting) return;
        connected = connecting = false;
        PhotonHost.LeaveCurrentRoom();
        PhotonHost.Callback(b => b.OnDisconnectedFromPhoton());
    }

    public static RoomInfo[] GetRoomList()
    {
        return PhotonHost.rooms.Where(r => r.playerCount > 0).Select(r => r.LobbyView()).ToArray();
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        PhotonHost.Later(() =>
        {
            if (!connected || inRoom || PhotonHost.RefuseNewRooms)
            {
                PhotonHost.Callback(b => b.OnPhotonCreateRoomFailed(new object[] { 32766, "The server refused the room" }));
                return;
            }
            // An empty name becomes "room-N" from a local counter here. The Photon server assigns
            // a generated unique name instead.
            Room r = new Room { name = string.IsNullOrEmpty(roomName) ? "room-" + (++PhotonHost.roomCounter) : roomName, master = player };
            if (roomOptions != null)
            {
                if (roomOptions.customRoomProperties != null) r.SetCustomProperties(roomOptions.customRoomProperties);
                r.lobbyKeys = roomOptions.customRoomPropertiesForLobby;
                if (roomOptions.maxPlayers > 0) r.maxPlayers = roomOptions.maxPlayers;
            }
            r.players.Add(player);
            PhotonHost.rooms.Add(r);
            room = r;
            PhotonHost.Callback(b => b.OnCreatedRoom());
            PhotonHost.Callback(b => b.OnJoinedRoom());
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        PhotonHost.Later(() =>
        {
            Room r = PhotonHost.rooms.FirstOrDefault(x => x.name == roomName);
            if (!connected || inRoom || r == null || !r.open || r.playerCount >= r.maxPlayers)
            {
                PhotonHost.Callback(b => b.OnPhotonJoinRoomFailed(new object[] { 32758, "Game does not exist or is full" }));
                return;
            }
            r.players.Add(player);
            room = r;
            PhotonHost.Callback(b => b.OnJoinedRoom());
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        PhotonHost.LeaveCurrentRoom();
        PhotonHost.Later(() => { if (connected) PhotonHost.EnterLobby(); });
        return true;
    }
}
