/*
 * Drives the Photon connection and turns its callbacks into Messenger broadcasts. Start calls
 * InitNetwork, which either switches to offline mode or connects with the project settings,
 * retrying after _timeToReconnect seconds while still in a room. NetworkSystemStartNotification
 * triggers a random-room join, and a failed join creates an open, visible room for 30 players.
 * Lobby join, room join and room leave each broadcast a notification. A disconnect returns the
 * game to character selection, switches to offline mode and schedules InitNetwork again.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;

public class NetworkManager : MonoBehaviour
{
    public PhotonView _view;
    public float _timeToReconnect =1f;
    void OnEnable()
    {
        Messenger.AddListener("NetworkSystemStartNotification", OnSystemStart);
    }
    void OnDisable()
    {
        Messenger.RemoveListener("NetworkSystemStartNotification", OnSystemStart);
    }
    void Start()
    {
        InitNetwork();
    }
    void OnSystemStart()
    {  
        PhotonNetwork.JoinRandomRoom();
    }

    void CreateRoom()
    {
        Debug.Log("CreateRoom");

        int maxPlayers = 30;

        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = (byte)maxPlayers;
        roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();

        // set a open
        roomOptions.IsOpen = true;
        roomOptions.IsVisible = true;
        roomOptions.PublishUserId = true;

        // A null room name lets the Photon server assign one.
        PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
    }
    void InitNetwork()
    {
        if (PhotonNetwork.inRoom == true)
        {
            Debug.Log("Player is already in room, we come back later");
            // Invoke finds the method by its name string, so renaming InitNetwork breaks this
            // retry and the one after disconnect without any compile error.
            Invoke("InitNetwork", _timeToReconnect);
            return;
        }
        if (GameManager.instance._isOffline == true)
        {
            PhotonNetwork.offlineMode = true;
            Debug.Log("Network is set to offline mode");
        }
        else
        {
            PhotonNetwork.offlineMode = false;
            if (PhotonNetwork.connectedAndReady == false)
            {
                // Scene syncing is enabled only when a fresh connection is started.
                PhotonNetwork.automaticallySyncScene = true;

                // The argument is the Photon game version; clients that pass different strings are
                // kept apart.
                PhotonNetwork.ConnectUsingSettings("FunkBattle0.0.4");
            }
            else
            {
                Debug.Log("PhotonNetwork is already connected");
            }
        }
    }

    public void OnMasterClientSwitched()
    {

    }
    void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
        Messenger.Broadcast("NetworkSystemReadyNotificaiton");       
    }
    void OnConnectedToPhoton()
    {
        Debug.Log("OnConnectedToPhoton");       
    }
    void OnDisconnectedFromPhoton()
    {
        GameManager.instance._gameState = Constants.GameState.CharacterSelection;
        Messenger.Broadcast("NetworkSystemDisconnect");
        // Offline mode is set after the broadcast, so the listeners still run under the previous
        // mode.
        PhotonNetwork.offlineMode = true;
        Debug.Log("OnDisconnectedFromPhoton");
        Debug.Log("Trying to reconnect in: " + _timeToReconnect + " seconds");
        Invoke("InitNetwork", _timeToReconnect);
    }
    private void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed");
        Debug.Log("So we create a new room");
        CreateRoom();
    }
    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.Log("OnFailedToConnectToPhoton: " + cause);        
    }
    void OnCreatedRoom()
    {
    }
    void OnJoinedRoom()
    {
        // The team is assigned before the room-ready broadcast, so its listeners run after the
        // assignment.
        GameManager.instance.AssignTeam();
        Messenger.Broadcast("NetworkSystemRoomReadyNotification");
    }
    void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom");
        Messenger.Broadcast("NetworkSystemRoomLeftNotification");
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {

    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {

    }
}
