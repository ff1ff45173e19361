using UnityEngine;
using System.Collections;

/// <summary>
/// An avatar's action: a press attacks at once, a held press attacks again each AttackInterval.
/// </summary>
public class ActionBase : MonoBehaviour
{
    public PlayerData _data;

    private float m_lastAttackTime = float.MinValue;

    #region Input
    public void ProcessDown()
    {
        _data._inputKey = Constants.KeyType.Down;
        Attack();
    }

    /// <summary>
    /// The repeat runs as a coroutine, so an Update of a subclass does not hide it.
    /// </summary>
    public void ProcessPress()
    {
        if (_data._inputKey == Constants.KeyType.Press)
        {
            return;
        }
        _data._inputKey = Constants.KeyType.Press;
        StartCoroutine(PressAttack());
    }

    /// <summary>
    /// Called on every idle frame, so it only sets the key.
    /// </summary>
    public void ProcessUp()
    {
        _data._inputKey = Constants.KeyType.Up;
    }
    #endregion

    #region Logic
    public virtual void DoAttack()
    {
    }

    /// <summary>
    /// Readies a spawned weapon with the owner's id, team, controllers and weapon levels.
    /// </summary>
    public void InitSpawnObj(GameObject clone)
    {
        var data = clone.GetComponentInChildren<WeaponData>();
        if (data)
        {
            data._ownerNetworkID = _data._networkID;
            data._team = _data._team;
            data._expController = _data._expController;
            data._scoreController = _data._scoreController;

            data._currentWeaponSuckBloodLevel = _data._currentWeaponSuckBloodLevel;
            data._currentWeaponBleedingLevel = _data._currentWeaponBleedingLevel;
            data._currentWeaponUltimateDamageLevel = _data._currentWeaponUltimateDamageLevel;
            data._currentWeaponActiveTimeLevel = _data._currentWeaponActiveTimeLevel;
            data._currentWeaponRegularDamageLevel = _data._currentWeaponRegularDamageLevel;
            data._currentWeaponDamageForceLevel = _data._currentWeaponDamageForceLevel;
        }
        clone.BroadcastMessage("OnWeaponInit", SendMessageOptions.DontRequireReceiver);
    }

    private void Attack()
    {
        if (!_data._canAttack || _data._currentLife <= 0)
        {
            return;
        }
        if (Time.time - m_lastAttackTime < _data.AttackInterval)
        {
            return;
        }
        m_lastAttackTime = Time.time;
        DoAttack();
    }

    private IEnumerator PressAttack()
    {
        while (_data._inputKey == Constants.KeyType.Press)
        {
            Attack();
            yield return null;
        }
    }
    #endregion
}
