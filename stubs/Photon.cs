// Stand-in for the Photon network client (PUN). Its game server is not rebuilt: one in-process lobby
// holds the rooms, and every player of this process is the local one. Callbacks go by name to every
// MonoBehaviour of the scene, as the client sends them; a prefab is loaded by the name the host made
// it under (EngineHost.MakePrefab), as the engine's Resources folder would hold it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public byte MaxPlayers;
    public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
    public bool IsOpen = true, IsVisible = true, PublishUserId;
}

public class Room
{
    public string Name;
    public byte MaxPlayers;
    public bool IsOpen = true, IsVisible = true;
    public readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
    public PhotonPlayer MasterClient => Players.FirstOrDefault();
}

public class PhotonPlayer
{
    public string NickName = "";
    public readonly string UserId = Guid.NewGuid().ToString();
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class PhotonView : MonoBehaviour
{
    /// <summary>Null for a view placed in the scene, which the master client owns.</summary>
    public PhotonPlayer owner;
    public object[] instantiationData;

    public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player;

    /// <summary>Calls the [PunRPC] method on this object's components; no other client is in this process.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient)) return;
        // Arguments are passed exactly as given. PUN also hands a [PunRPC] method a trailing
        // PhotonMessageInfo when the method declares one, but this stub never adds it.
        foreach (var c in gameObject.m_components.ToList())
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true)) EngineHost.Invoke(m, c, parameters.Length == 0 ? null : parameters);
    }
}

public static class PhotonNetwork
{
    /// <summary>The rooms of the stand-in server's one lobby.</summary>
    public static readonly List<Room> serverRooms = new List<Room>();
    public static bool offlineMode, automaticallySyncScene;
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
    public static Room room { get; private set; }
    static readonly List<GameObject> s_instantiated = new List<GameObject>();
    static bool s_connected;

    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static bool connected => offlineMode || s_connected;
    public static bool connectedAndReady => connected;
    public static bool inRoom => room != null;
    public static bool isMasterClient => offlineMode || (room != null && room.MasterClient == player);

    internal static void Reset()
    {
        serverRooms.Clear();
        s_instantiated.Clear();
        offlineMode = automaticallySyncScene = s_connected = false;
        player = new PhotonPlayer();
        room = null;
    }

    static void Send(string callback, object arg = null)
    {
        foreach (var mb in EngineHost.All().SelectMany(g => g.m_components).OfType<MonoBehaviour>().ToList())
            if (!mb.Dead) EngineHost.Call(mb, callback, arg);
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // The connected and lobby callbacks run before this returns. The real client reports them
        // later, once the server has answered.
        s_connected = true;
        Send("OnConnectedToPhoton");
        Send("OnJoinedLobby");
        return true;
    }

    public static void Disconnect()
    {
        Leave();
        s_connected = false;
        Send("OnDisconnectedFromPhoton");
    }

    public static bool JoinRandomRoom()
    {
        var open = offlineMode ? new Room { Name = "offline room" }
            : serverRooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.Players.Count < r.MaxPlayers));
        if (open == null)
        {
            Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
            return true;
        }
        Enter(open);
        Send("OnJoinedRoom");
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        // Custom room properties, PublishUserId and the lobby are ignored here. A room whose name
        // is already in use is simply added, where the Photon server would refuse it.
        var created = new Room { Name = offlineMode ? "offline room" : roomName ?? Guid.NewGuid().ToString(), MaxPlayers = roomOptions.MaxPlayers, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible };
        if (!offlineMode) serverRooms.Add(created);
        Enter(created);
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r)
    {
        r.Players.Add(player);
        room = r;
    }

    public static bool LeaveRoom()
    {
        Leave();
        Send("OnLeftRoom");
        return true;
    }

    /// <summary>Leaving a room removes what this client instantiated in it.</summary>
    static void Leave()
    {
        if (room == null) return;
        room.Players.Remove(player);
        if (room.Players.Count == 0) serverRooms.Remove(room);
        room = null;
        foreach (var go in s_instantiated) UnityEngine.Object.Destroy(go);
        s_instantiated.Clear();
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        // The group argument is ignored here, while PUN gives each PhotonView of the new object
        // that interest group.
        var go = EngineHost.Clone(EngineHost.s_resources[prefabName], copy =>
        {
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var view in EngineHost.Tree(copy).OfType<PhotonView>())
            {
                view.owner = player;
                view.instantiationData = data;
            }
        });
        s_instantiated.Add(go);
        go.BroadcastMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = player });
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        s_instantiated.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }
}
