/*
 * Saves the local player's score, upgrade levels and career type to PlayerPrefs and restores them
 * on enable. SaveData and InitData both do nothing when the view belongs to another player or when
 * _saveDataToDisk is false. OnEnable refreshes the animator after loading in every case, while
 * SaveData refreshes it only when it actually saved.
 */
using UnityEngine;

public class NetworkPlayerDataInit : MonoBehaviour
{
    public PhotonView _view;
    public PlayerData _data;
    public AvatarAnimatorController _animatorController;

    /// <summary>
    /// The fallback career type used when none is stored. It is captured on each enable, so once a
    /// value has been loaded, the loaded value becomes the fallback the next time the component is
    /// enabled.
    /// </summary>
    Constants.CareerType m_defaultCareerType;

    public bool _saveDataToDisk = true;

    public void SaveData()
    {
        //not saving when it's another guy
        if (_view.isMine == false)
        {
            return;
        }
        if (_saveDataToDisk == false)
        {
            return;
        }
        // Each value goes under a fixed key that InitData reads back, so renaming a key on only
        // one side drops that value on the next load. Some keys differ from the field names, for
        // example WeaponKillTimerLevelKey holds _currentWeaponActiveTimeLevel and RotationLevelKey
        // holds _currentRotationSpeedLevel.
        PlayerPrefs.SetInt("PlayerScoreKey", _data._currentScore);
        PlayerPrefs.SetInt("SkillLevelKey", _data._currentSkillLevel);
        PlayerPrefs.SetInt("MaxEnergyLevelKey", _data._currentMaxEnergyLevel);
        PlayerPrefs.SetInt("EnergyRecoveryLevelKey", _data._currentEnergyRecoveryLevel);
        PlayerPrefs.SetInt("RotationLevelKey", _data._currentRotationSpeedLevel);
        PlayerPrefs.SetInt("WeaponDamageForceLevelKey", _data._currentWeaponDamageForceLevel);
        PlayerPrefs.SetInt("WeaponSlowSpeedResetLevelKey", _data._currentWeaponSlowSpeedResetLevel);
        PlayerPrefs.SetInt("WeaponAttachDamageLevelKey", _data._currentWeaponAttachDamageLevel);
        PlayerPrefs.SetInt("AttackIntervalLevelKey", _data._currentAttackIntervalLevel);
        PlayerPrefs.SetInt("MaxLifeLevelKey", _data._currentMaxLifeLevel);
        PlayerPrefs.SetInt("WeaponKillTimerLevelKey", _data._currentWeaponActiveTimeLevel);
        PlayerPrefs.SetInt("WeaponRegularDamageLevelKey", _data._currentWeaponRegularDamageLevel);
        PlayerPrefs.SetInt("WeaponUltimateDamageLevelKey", _data._currentWeaponUltimateDamageLevel);
        PlayerPrefs.SetInt("WeaponBleedingLevelKey", _data._currentWeaponBleedingLevel);
        PlayerPrefs.SetInt("SuckBloodLevelKey", _data._currentWeaponSuckBloodLevel);
        PlayerPrefs.SetInt("DefenseLevelKey", _data._currentDefenseLevel);
        PlayerPrefs.SetInt("ForwardSpeedLevelKey", _data._currentForwardSpeedLevel);
        PlayerPrefs.SetInt("WeaponSlowSpeedLevelKey", _data._currentWeaponSlowSpeedLevel);
        PlayerPrefs.SetInt("WeaponKnockbackLevelKey", _data._currentWeaponRandomKnockBackLevel);
        PlayerPrefs.SetInt("WeaponFastAttackLevelKey", _data._currentFastAttackLevel);
        PlayerPrefs.SetInt("SkillDodgeLevelKey", _data._currentDodgeLevel);
        PlayerPrefs.SetInt("SkillMagnetLevelKey", _data._currentMagnetLevel);
        // The enum is stored as its int value, so reordering the Constants.CareerType members
        // changes what saved numbers mean.
        PlayerPrefs.SetInt("CareerTypeKey", (int)_data._careerType);
        _animatorController.UpdateAnimator();
    }

    void OnEnable()
    {
        // This is captured before InitData overwrites _careerType, so the fallback is the value
        // held before loading.
        m_defaultCareerType = _data._careerType;
        InitData();
        _animatorController.UpdateAnimator();
    }

    void InitData()
    {
        //not init when it's another guy
        if (_view.isMine == false)
        {
            return;
        }

        if (_saveDataToDisk == false)
        {
            return;
        }

        // Missing keys default to 0, so with nothing saved the score and every level start at
        // zero.
        _data._currentScore = PlayerPrefs.GetInt("PlayerScoreKey", 0);
        _data._currentSkillLevel = PlayerPrefs.GetInt("SkillLevelKey", 0);       
        _data._currentWeaponAttachDamageLevel = PlayerPrefs.GetInt("WeaponAttachDamageLevelKey", 0);
        _data._currentMaxEnergyLevel = PlayerPrefs.GetInt("MaxEnergyLevelKey", 0);
        _data._currentEnergyRecoveryLevel = PlayerPrefs.GetInt("EnergyRecoveryLevelKey", 0);
        _data._currentRotationSpeedLevel = PlayerPrefs.GetInt("RotationLevelKey", 0);
        _data._currentWeaponDamageForceLevel = PlayerPrefs.GetInt("WeaponDamageForceLevelKey", 0);
        _data._currentWeaponSlowSpeedResetLevel = PlayerPrefs.GetInt("WeaponSlowSpeedResetLevelKey", 0);
        _data._currentAttackIntervalLevel = PlayerPrefs.GetInt("AttackIntervalLevelKey", 0);
        _data._currentMaxLifeLevel = PlayerPrefs.GetInt("MaxLifeLevelKey", 0);
        _data._currentWeaponActiveTimeLevel = PlayerPrefs.GetInt("WeaponKillTimerLevelKey", 0);
        _data._currentWeaponRegularDamageLevel = PlayerPrefs.GetInt("WeaponRegularDamageLevelKey", 0);
        _data._currentWeaponUltimateDamageLevel = PlayerPrefs.GetInt("WeaponUltimateDamageLevelKey", 0);
        _data._currentWeaponBleedingLevel = PlayerPrefs.GetInt("WeaponBleedingLevelKey", 0);
        _data._currentWeaponSuckBloodLevel = PlayerPrefs.GetInt("SuckBloodLevelKey", 0);
        _data._currentDefenseLevel = PlayerPrefs.GetInt("DefenseLevelKey", 0);
        _data._currentForwardSpeedLevel = PlayerPrefs.GetInt("ForwardSpeedLevelKey", 0);
        _data._currentWeaponSlowSpeedLevel = PlayerPrefs.GetInt("WeaponSlowSpeedLevelKey", 0);
        _data._currentWeaponRandomKnockBackLevel = PlayerPrefs.GetInt("WeaponKnockbackLevelKey", 0);
        _data._currentFastAttackLevel = PlayerPrefs.GetInt("WeaponFastAttackLevelKey", 0);
        _data._currentDodgeLevel = PlayerPrefs.GetInt("SkillDodgeLevelKey", 0);
        _data._currentMagnetLevel = PlayerPrefs.GetInt("SkillMagnetLevelKey", 0);
        // The stored int is cast straight to the enum; with no stored key, the career type
        // captured in OnEnable is used.
        _data._careerType = (Constants.CareerType)PlayerPrefs.GetInt("CareerTypeKey", (int)m_defaultCareerType);

        // Life, attack, movement and rotation are reset only on this local, saving path, after the
        // levels are loaded; remote players and the no-save case skip it.
        _data._currentLife = _data.MaxLife;
        _data._canAttack = true;
        _data._canMove = true;
        _data._canRotate = true;
    }
}
