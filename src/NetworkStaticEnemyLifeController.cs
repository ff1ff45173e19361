/*
 * Refills life to MaxLife and clears the dead flag every time the object is enabled.
 */
using UnityEngine;

public class NetworkStaticEnemyLifeController : NetworkEnemyLifeController
{
    void OnEnable()
    {
        _data._currentLife = _data.MaxLife;
        m_isDead = false;
    }
}
