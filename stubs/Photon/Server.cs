// Stand-in for the Photon game server (not Photon's code), in the same process, with the host side that
// plays the server's state and the other player. Answers come as PUN callbacks on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PhotonHost
{
    internal static List<Room> rooms = new List<Room>();
    internal static int roomCounter;
    static List<(long frame, Action action)> pending = new List<(long, Action)>();

    public static bool Unreachable, Full, RefuseNewRooms;
    /// <summary>Players connected to the server besides this client and those in rooms.</summary>
    public static int OtherPlayersOnline;
    /// <summary>Every RPC that went to the other player, as "Name(arg, ...)", in order.</summary>
    public static readonly List<string> SentToOther = new List<string>();

    static PhotonHost()
    {
        UnityEngine.Host.BeforeFrame += Dispatch;
    }

    /// <summary>Runs on the next frame, never in the one that asked.</summary>
    internal static void Later(Action action)
    {
        pending.Add((UnityEngine.Host.InFrame ? UnityEngine.Host.FrameCount : UnityEngine.Host.FrameCount - 1, action));
    }

    static void Dispatch()
    {
        List<(long frame, Action action)> now = pending.FindAll(p => p.frame < UnityEngine.Host.FrameCount);
        pending.RemoveAll(p => p.frame < UnityEngine.Host.FrameCount);
        foreach (var p in now) p.action();
    }

    internal static void Callback(Action<Photon.PunBehaviour> call)
    {
        foreach (Photon.PunBehaviour b in UnityEngine.Host.FindAll<Photon.PunBehaviour>())
        {
            UnityEngine.Host.Guard(() => { call(b); return null; });
        }
    }

    internal static void EnterLobby()
    {
        Callback(b => b.OnJoinedLobby());
        RoomListLater();
    }

    /// <summary>The lobby's room list, on the next frame, while this client is connected and in no room.</summary>
    static void RoomListLater()
    {
        Later(() => { if (PhotonNetwork.connected && !PhotonNetwork.inRoom) Callback(b => b.OnReceivedRoomListUpdate()); });
    }

    internal static void LeaveCurrentRoom()
    {
        Room r = PhotonNetwork.room;
        if (r == null) return;
        r.players.Remove(PhotonNetwork.player);
        if (r.master == PhotonNetwork.player) r.master = r.players.FirstOrDefault();
        if (r.playerCount == 0) rooms.Remove(r);
        PhotonNetwork.room = null;
    }

    static PhotonPlayer Other { get { return PhotonNetwork.room?.players.FirstOrDefault(p => p != PhotonNetwork.player); } }

    internal static void Send(string method, object[] args)
    {
        if (Other != null)
            SentToOther.Add(method + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
    }

    /// <summary>Runs the [PunRPC] method of that name on each component of the view's object.</summary>
    internal static bool Invoke(PhotonView view, string method, object[] args)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in view.gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>().Where(m => m.gameObject == view.gameObject))
        {
            for (Type t = mb.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetCustomAttribute<PunRPC>() != null && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                object[] converted = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                UnityEngine.Host.Guard(() => m.Invoke(mb, converted));
                found = true;
                break;
            }
        }
        return found;
    }

    // ---- host side ----

    /// <summary>A fresh server: no rooms, no answers pending, this client disconnected.</summary>
    public static void Reset()
    {
        PhotonNetwork.connected = PhotonNetwork.connecting = false;
        PhotonNetwork.room = null;
        rooms.Clear();
        pending.Clear();
        SentToOther.Clear();
        Unreachable = Full = RefuseNewRooms = false;
        OtherPlayersOnline = 0;
    }

    /// <summary>A room another player made, with its custom properties, open or closed.</summary>
    public static void AddRoom(string roomName, string playerName, ExitGames.Client.Photon.Hashtable properties, bool open)
    {
        Room r = new Room { name = roomName, open = open, master = new PhotonPlayer(playerName) };
        r.players.Add(r.master);
        r.SetCustomProperties(properties);
        rooms.Add(r);
        RoomListLater();
    }

    /// <summary>A listed room closes on the server; the lobby hears of it with the next list update.</summary>
    public static void CloseRoom(string roomName)
    {
        foreach (Room r in rooms.Where(x => x.name == roomName)) r.open = false;
    }

    /// <summary>Another player joins this client's room.</summary>
    public static bool OtherPlayerJoins(string playerName)
    {
        Room r = PhotonNetwork.room;
        if (r == null || Other != null) return false;
        PhotonPlayer p = new PhotonPlayer(playerName);
        r.players.Add(p);
        Later(() => Callback(b => b.OnPhotonPlayerConnected(p)));
        return true;
    }

    /// <summary>The other player leaves this client's room.</summary>
    public static bool OtherPlayerLeaves()
    {
        PhotonPlayer p = Other;
        if (p == null) return false;
        Room r = PhotonNetwork.room;
        r.players.Remove(p);
        if (r.master == p) r.master = PhotonNetwork.player;
        Later(() => Callback(b => b.OnPhotonPlayerDisconnected(p)));
        return true;
    }

    /// <summary>An RPC from the other player, delivered on the next frame to the scene's PhotonView.</summary>
    public static void Rpc(string method, params object[] args)
    {
        Later(() =>
        {
            if (!UnityEngine.Host.FindAll<PhotonView>().Any(v => Invoke(v, method, args)))
                Debug.LogError("RPC " + method + " has no receiver in this scene");
        });
    }

    /// <summary>The connection drops.</summary>
    public static void LoseConnection()
    {
        if (!PhotonNetwork.connected) return;
        PhotonNetwork.connected = false;
        LeaveCurrentRoom();
        Later(() =>
        {
            Callback(b => b.OnConnectionFail(DisconnectCause.DisconnectByServerTimeout));
            Callback(b => b.OnDisconnectedFromPhoton());
        });
    }
}
