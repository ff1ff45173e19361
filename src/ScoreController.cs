/*
 * Adds points to the shared PlayerData's score; a negative amount lowers it.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public PlayerData _data;

    public void AddScore(int amount)
    {
        _data._currentScore += amount;
    }
}
