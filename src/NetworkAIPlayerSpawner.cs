/*
 * Adds no members and behaves exactly as NetworkEnemySpawner.
 */
using UnityEngine;

public class NetworkAIPlayerSpawner : NetworkEnemySpawner
{   
}
