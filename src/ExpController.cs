using UnityEngine;

/// <summary>
/// LifeBase reads _data to find the attacker's avatar.
/// </summary>
public class ExpController : MonoBehaviour
{
    public PlayerData _data;
}
