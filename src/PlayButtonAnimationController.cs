/*
 * Rotates two sword objects between a default pose and a new pose with bouncing LeanTween
 * rotations, driven by Messenger notifications. Character selection plays the new pose. Game over,
 * character restart and entering a room all return the swords to the default pose.
 */
using UnityEngine;

public class PlayButtonAnimationController : MonoBehaviour
{
    public GameObject _leftSword;
    public GameObject _rightSword;

    /// <summary>
    /// The default rotations are the pose after game over, and the new rotations are the pose on
    /// game start; all are Euler angles in degrees.
    /// </summary>
    public Vector3 _defaultLRot = new Vector3(0, 0, 45);
    public Vector3 _defaultRRot = new Vector3(0, 180, 45);

    public Vector3 _newLRot = new Vector3(0, 0, 0);
    public Vector3 _newRRot = new Vector3(0, 180, 0);


    public float _animatedTime = 0.5f; 

    public void OnGameStart()
    {
        LeanTween.rotate(_leftSword, _newLRot, _animatedTime).setEaseOutBounce();
        LeanTween.rotate(_rightSword, _newRRot, _animatedTime).setEaseOutBounce();
    }

    void OnEnable()
    {
        // Every listener added here is removed in OnDisable, so an inactive button ignores these
        // notifications.
        Messenger.AddListener("GameOverNotification", OnGameOver);
        Messenger.AddListener("CharacterRestartNotification", OnCharRestart);
        Messenger.AddListener("CharacterSelectionNotification", OnCharSelect);
        Messenger.AddListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);


    }
    void OnDisable()
    {
        Messenger.RemoveListener("GameOverNotification", OnGameOver);
        Messenger.RemoveListener("CharacterRestartNotification", OnCharRestart);
        Messenger.RemoveListener("CharacterSelectionNotification", OnCharSelect);
        Messenger.RemoveListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);
    }

    void OnGameOver()
    {
        LeanTween.rotate(_leftSword, _defaultLRot, _animatedTime).setEaseOutBounce();
        LeanTween.rotate(_rightSword, _defaultRRot, _animatedTime).setEaseOutBounce();
    }
    void OnCharRestart()
    {
        OnGameOver();
    }
    void OnCharSelect()
    {
        OnGameStart();
    }
    void OnNetworkSystemInRoom()
    {
        OnGameOver();
    }
}
