using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Saved to PlayerPrefs as an int, so the order stays.
    /// </summary>
    public enum CareerType { Archer, Ranger, Crossbowman }
    public enum KeyType { Up, Down, Press }
    public enum TeamSide { Enemy, Player }
    public enum GameState { CharacterSelection, GamePlay }

    public static readonly Vector3 kVector3Zero = Vector3.zero;
    public static readonly Quaternion kQuaternionIdentity = Quaternion.identity;
}
