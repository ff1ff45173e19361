/// <summary>
/// The avatar's data: career, score and the upgrade levels that NetworkPlayerDataInit saves.
/// </summary>
public class PlayerData : SharedData
{
    public Constants.CareerType _careerType;
    /// <summary>
    /// ScoreController.AddScore adds to this value, and Program prints it.
    /// </summary>
    public int _currentScore;
    /// <summary>
    /// Chooses the weapon: the attack controllers clamp this level to their weapon lists, so level
    /// 0 takes the first weapon and any level past the end takes the last.
    /// </summary>
    public int _currentPlayerLevel;
    public int _currentSkillLevel;
    public int _currentMaxEnergyLevel;
    public int _currentEnergyRecoveryLevel;
    public int _currentRotationSpeedLevel;
    public int _currentWeaponSlowSpeedResetLevel;
    public int _currentWeaponAttachDamageLevel;
    public int _currentAttackIntervalLevel;
    public int _currentMaxLifeLevel;
    public int _currentDefenseLevel;
    public int _currentForwardSpeedLevel;
    public int _currentWeaponSlowSpeedLevel;
    public int _currentWeaponRandomKnockBackLevel;
    public int _currentFastAttackLevel;
    public int _currentDodgeLevel;
    public int _currentMagnetLevel;
}
