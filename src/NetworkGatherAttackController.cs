using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The attack is sent as an RPC to all clients, and each one spawns the level's weapon at the
/// spawn points.
/// </summary>
public class NetworkGatherAttackController : ActionBase
{
    public PhotonView _view;
    public List<Transform> _spawnTransList;
    public List<int> _spawnTotal;
    public List<GameObject> _weapons;

    protected int m_currentWeaponIndex;

    string m_RPCCallMethod = "RPCSpawnObj";

    public override void DoAttack()
    {
        if (_view == null)
        {
            return;
        }
        _view.RPC(m_RPCCallMethod, PhotonTargets.All);
    }

    [PunRPC]
    public void RPCSpawnObj()
    {
        SpawnObj();
    }

    public virtual void SpawnObj()
    {
        UpdateWeaponIndex();
        foreach (var p in _spawnTransList)
        {
            ProcessSpawnObj(p, _weapons[m_currentWeaponIndex]);
        }
    }

    /// <summary>
    /// Levels past the end of the list use the last weapon.
    /// </summary>
    public void UpdateWeaponIndex()
    {
        m_currentWeaponIndex = Mathf.Clamp(_data._currentPlayerLevel, 0, _weapons.Count - 1);
    }

    public void ProcessSpawnObj(Transform point, GameObject prefab)
    {
        var clone = Lean.LeanPool.Spawn(prefab, point.position, point.rotation);
        InitSpawnObj(clone);
    }
}
