/*
 * Shows the attack UI when the play button is pressed. It hides the UI at start and on game over,
 * character death, character restart or leaving the network room. Listeners are added in OnEnable
 * and removed in OnDisable with the same names, so a disabled object stops reacting to
 * notifications.
 */
using UnityEngine;
using System.Collections;

public class AttackUIController : MonoBehaviour
{
    public GameObject _ui;

    public void OnPlayButtonDown()
    {
        _ui.SetActive(true);
    }

    private void Start()
    {
        _ui.SetActive(false);
    }

    #region Event Notifications

    private void OnEnable()
    {
        Messenger.AddListener("GameOverNotification", OnGameOver);
        // The death payload is not read, so any death notification hides the UI.
        Messenger.AddListener<Hashtable>("CharacterDeathNotification", OnCharDeath);
        Messenger.AddListener("CharacterRestartNotification", OnCharRestart);

        Messenger.AddListener("NetworkSystemRoomLeftNotification", OnLeftRoom);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("GameOverNotification", OnGameOver);
        Messenger.RemoveListener<Hashtable>("CharacterDeathNotification", OnCharDeath);
        Messenger.RemoveListener("CharacterRestartNotification", OnCharRestart);

        Messenger.RemoveListener("NetworkSystemRoomLeftNotification", OnLeftRoom);
    }

    private void OnLeftRoom()
    {
        _ui.SetActive(false);
    }

    private void OnGameOver()
    {
        _ui.SetActive(false);
    }

    private void OnCharDeath(Hashtable data)
    {
        _ui.SetActive(false);
    }

    private void OnCharRestart()
    {
        _ui.SetActive(false);
    }

    #endregion
}
