/*
 * Holds game-wide state in a static instance that Awake sets, so the last GameManager to wake is
 * the one other code reaches. ArenaScene sets _isOffline from the command line, and the string and
 * range fields are inspector values.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool _isOffline;
    public Constants.GameState _gameState;
    public Constants.TeamSide _localTeam;
    public int _currentCharacterIndex;

    // Texts
    public string _knockString = "Knock back";
    public string _slowString = "Slow";
    public string _avatarMoveTutorialString = "Drag to move";
    public string _energyGatherTutorialString = "Tap to attack";

    // Anonymous name
    public string _anonymousPreName = "Guest";
    public int _anonymousRandomRangeMin = 1000;
    public int _anonymouseRandomRangeMax = 10000;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The local player is always on the Player side.
    /// </summary>
    public void AssignTeam()
    {
        _localTeam = Constants.TeamSide.Player;
    }
}
