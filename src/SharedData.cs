/*
 * Holds the state that the components of one avatar, weapon or enemy read and write together, each
 * reaching the same instance through its own _data field. Inspector fields give the base values,
 * and ForSpeed and RotSpeed multiply them by ratios that can be changed at run time.
 */
using UnityEngine;

/// <summary>
/// State shared by the components of an avatar, a weapon or an enemy.
/// </summary>
public class SharedData : MonoBehaviour
{
    public int _currentLife;
    public Constants.TeamSide _team;
    public GameObject _root;
    public Vector2 _moveDir;
    /// <summary>
    /// A non-zero aim makes TurningController face this direction instead of _rot.
    /// </summary>
    public Vector2 _attackDir;
    public Quaternion _rot;
    public bool _canAttack;
    public bool _canMove;
    public bool _canRotate;
    /// <summary>
    /// ActionBase sets this value, and its held-press coroutine keeps attacking while it stays
    /// Press.
    /// </summary>
    public Constants.KeyType _inputKey;
    /// <summary>
    /// This is set from the owner's Photon UserId. Weapons copy it into _ownerNetworkID, and
    /// AutoAttackBase skips a target whose id matches its own.
    /// </summary>
    public string _networkID;
    public string _ownerNetworkID;
    public ExpController _expController;
    public ScoreController _scoreController;
    public string _nickname;
    public string _itemType;
    public int _deathEXP;
    public float _moveAnimatorRatio = 1f;

    public int _currentWeaponSuckBloodLevel;
    public int _currentWeaponBleedingLevel;
    public int _currentWeaponUltimateDamageLevel;
    public int _currentWeaponActiveTimeLevel;
    public int _currentWeaponRegularDamageLevel;
    public int _currentWeaponDamageForceLevel;

    // Inspector values
    public int _maxLife = 100;
    /// <summary>
    /// ActionBase ignores an attack that comes less than this many seconds after the last one, so
    /// 0.5 allows at most two attacks a second.
    /// </summary>
    public float _attackInterval = 0.5f;
    public int _defensePercentage;
    public int _deathScore;
    public float _activeTime = 1f;
    public float _forSpeed = 5f;
    public float _rotSpeed = 5f;

    public float _forSpeedRatio = 1f;
    public float _rotSpeedRatio = 1f;

    #region Properties
    public int MaxLife { get { return _maxLife; } }
    public float AttackInterval { get { return _attackInterval; } set { _attackInterval = value; } }
    public int DefensePercentage { get { return _defensePercentage; } }
    public int DeathScore { get { return _deathScore; } }
    public float ActiveTime { get { return _activeTime; } }
    public int DeathEXP { get { return _deathEXP; } }
    public float ForSpeedRatio { get { return _forSpeedRatio; } set { _forSpeedRatio = value; } }
    public float RotSpeedRatio { get { return _rotSpeedRatio; } set { _rotSpeedRatio = value; } }
    /// <summary>
    /// Example: _forSpeed 10 with _forSpeedRatio 0.5 gives 5.
    /// </summary>
    public float ForSpeed { get { return _forSpeed * _forSpeedRatio; } }
    public float RotSpeed { get { return _rotSpeed * _rotSpeedRatio; } }
    #endregion
}
