/*
 * Spawns the selected weapon's projectiles from the first spawn points and, for Ranger careers, a
 * trap from the last spawn point on a timer. SpawnObj refreshes the weapon index, count and prefab
 * before spawning, and Update runs the trap timer every frame.
 */
using UnityEngine;

public class ArcherNetworkGatherAttackController : NetworkGatherAttackController
{
    public GameObject _trapObj;
    public float _trapSpawnInterval = 0.8f;

    private int m_spawnTotal = 3;
    private float m_trapInterval;
    private GameObject m_spawnObj;

    #region Common
    public override void SpawnObj()
    {
        CheckWeapon();

        // Points 0 to m_spawnTotal-1 are used, so _spawnTransList needs at least that many
        // entries.
        for(var i = 0; i < m_spawnTotal; i ++)
        {
            var p = _spawnTransList[i];
            ProcessSpawnObj(p, m_spawnObj);
        }
    }
    #endregion

    #region Unity Function

    public void Update()
    {
        CheckRangerWeapon();
    }

    #endregion

    #region Logic

    private void SpawnTrap()
    {
        var p = _spawnTransList[_spawnTransList.Count - 1];
        ProcessSpawnObj(p, _trapObj);
    }

    private void CheckWeapon()
    {
        UpdateWeaponIndex();
        m_spawnTotal = _spawnTotal[m_currentWeaponIndex];
        m_spawnObj = _weapons[m_currentWeaponIndex];
    }

    #endregion

    #region Ranger Logic

    private void CheckRangerWeapon()
    {
        if (_data._careerType != Constants.CareerType.Ranger)
        {
            return;
        }
        // This counts down each frame. With an interval of 0.8, a trap spawns about every 0.8
        // seconds, and the first one spawns on the first Ranger frame because m_trapInterval
        // starts at 0.
        m_trapInterval -= Time.deltaTime;
        if (m_trapInterval > 0)
        {
            return;
        }
        m_trapInterval = _trapSpawnInterval;

        SpawnTrap();
    }
    #endregion
}
