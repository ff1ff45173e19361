using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The master client spawns an enemy at each point once the room is ready.
/// </summary>
public class NetworkEnemySpawner : MonoBehaviour
{
    public GameObject _enemy;
    public List<Transform> _spawnPoints;

    void OnEnable()
    {
        Messenger.AddListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);
    }

    void OnNetworkSystemInRoom()
    {
        if (PhotonNetwork.isMasterClient == false)
        {
            return;
        }
        foreach (var p in _spawnPoints)
        {
            PhotonNetwork.Instantiate(_enemy.name, p.position, p.rotation, 0);
        }
    }
}
