/// <summary>
/// A weapon's data, tuned in the inspector.
/// </summary>
public class WeaponData : SharedData
{
    /// <summary>
    /// The default is 10, and ArenaScene's arrow sets 25.
    /// </summary>
    public int _weaponDamage = 10;
    public float _bloodSuckPercentage;
    public float _slowSpeedPercentage;
    public float _slowSpeedResetTime = 1f;
    public float _bleedingPercentage;
    public float _knockBackPercentage;
    /// <summary>
    /// _damageForce defaults to 1 and _attachDamagePercentage to 5, while the percentages above
    /// start at 0.
    /// </summary>
    public float _damageForce = 1f;
    public float _attachDamagePercentage = 5f;

    #region Properties
    /// <summary>
    /// The properties are read-only, so these values change only through the public fields.
    /// </summary>
    public int WeaponDamage { get { return _weaponDamage; } }
    public float BloodSuckPercentage { get { return _bloodSuckPercentage; } }
    public float SlowSpeedPercentage { get { return _slowSpeedPercentage; } }
    public float SlowSpeedResetTime { get { return _slowSpeedResetTime; } }
    public float BleedingPercentage { get { return _bleedingPercentage; } }
    public float KnockBackPercentage { get { return _knockBackPercentage; } }
    public float DamageForce { get { return _damageForce; } }
    public float AttachDamagePercentage { get { return _attachDamagePercentage; } }
    #endregion
}
