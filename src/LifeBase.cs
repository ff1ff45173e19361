/*
 * Holds a character's health and the damage effects shared by its subclasses. ApplyDamage (with
 * defense) and ApplyDamageWithoutDefense lower _data._currentLife, clamped to 0..MaxLife. The
 * attacker helpers award score, heal the attacker by a share of its weapon damage, apply a timed
 * slow, or arm bleeding that Update then ticks down. Both TakeDamage overloads are empty virtual
 * hooks, and on-screen feedback goes out as a DamageAppliedNotification broadcast.
 */
using UnityEngine;
using System.Collections;

public class LifeBase : MonoBehaviour 
{
    public int				_bleedingTotal = 2;
    public float			_bleedingInterval = 0.5f;
    public Rigidbody		_rigid;
    public SharedData		_data;

    public virtual void		TakeDamage          (int amount, Vector3  hitPoint, bool playSound = true){}
    public virtual void		TakeDamage          (int amount, Vector3  hitPoint, SharedData attackData){}
 
    public void				NotifyDamage        (string output, Color c)
    {
        // Listeners read the character, colour and text through these three keys.
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        hashtable.Add("CharacterKey", gameObject);
        hashtable.Add("ColorKey", c);
        hashtable.Add("DamageOutputKey", output);

        Messenger.Broadcast("DamageAppliedNotification", hashtable);
    }

    public int              ApplyDamageWithoutDefense(int amount)
    {
        _data._currentLife -= amount;
        // The clamp also caps healing: negative amounts raise life, but never above MaxLife.
        _data._currentLife = Mathf.Clamp(_data._currentLife, 0, _data.MaxLife);
        return amount;
    }

    public int              ApplyDamage(int amount)
    {
        // 100 damage with 25 percent defense applies (int)(100 - 25) = 75; the cast truncates
        // toward zero.
        int amountApplied = (int)(amount - amount * _data.DefensePercentage * 0.01f);
        return ApplyDamageWithoutDefense(amountApplied);
    }

    public void ApplyForce(Vector3 amount)
    {
        if (_rigid == null)
        {
            return;
        }
        // VelocityChange ignores mass, so the vector is added straight to velocity.
        _rigid.AddForce(amount,ForceMode.VelocityChange);
        NotifyDamage(GameManager.instance._knockString, Color.blue);
    }

    public void AddScoreToAttacker(SharedData attackerData)
    {   
        if (attackerData == null)
        {
            return;
        }

        if (attackerData._scoreController == null)
        {
            return;
        }

        attackerData._scoreController.AddScore(_data.DeathScore);
    }

    public void AddLifeToAttacker(SharedData attackerData)
    {   
        if (attackerData == null)
        {
            return;
        }

        if (attackerData._expController == null)
        {
            return;
        }

        //my weapon
        WeaponData data = attackerData._root.GetComponentInChildren<WeaponData>();
        if (data == null)
        {
            return;
        }

        // The healed LifeBase sits on the root of the attacker's experience controller data.
        LifeBase life = attackerData._expController._data._root.GetComponent<LifeBase>();
        if (life)
        {
           // Negative damage heals: WeaponDamage 40 with BloodSuckPercentage 25 gives 40 * 25 *
           // -0.01 = -10, which is passed to TakeDamage.
           int lifeAmount = (int)(data.WeaponDamage * data.BloodSuckPercentage * -0.01f);
           life.TakeDamage(lifeAmount, Constants.kVector3Zero);
        }
    }

    public void ApplySlowSpeedByAttacker(SharedData attackerData)
    {
        if (attackerData == null)
        {
            return;
        }
        WeaponData data = attackerData._root.GetComponentInChildren<WeaponData>();
        if (data == null)
        {
            return;
        }

        if (data.SlowSpeedPercentage == 0)
        {
            return;
        }

        float ratio = 1.0f - data.SlowSpeedPercentage * 0.01f;
        // A SlowSpeedPercentage of 30 sets both ratios to 0.7.
        _data.ForSpeedRatio = ratio;
        _data.RotSpeedRatio = ratio;

        NotifyDamage(GameManager.instance._slowString, Color.yellow);

        // Cancelling first means a repeated slow restarts the reset timer, so an earlier pending
        // reset cannot end it early.
        CancelInvoke("ResetSlowSpeed");
        Invoke("ResetSlowSpeed", data.SlowSpeedResetTime);
    }

    public void ApplyBleeding(SharedData attackerData)
    {
        if (attackerData == null)
        {
            return;
        }

        WeaponData data = attackerData._root.GetComponentInChildren<WeaponData>();
        if (data == null)
        {
            return;
        }
        if (data.BleedingPercentage > 0)
        {
            // Rearming overwrites any bleed in progress instead of stacking.
            m_currentBleedingPercentage = data.BleedingPercentage * 0.01f;
            m_currentBleedingTime       = _bleedingInterval;
            m_currentBleedingTotal      = _bleedingTotal;
        }
    } 

    private void ResetSlowSpeed()
    {
        _data.ForSpeedRatio = 1.0f;
        _data.RotSpeedRatio = 1.0f;
    }

    private int    m_currentBleedingTotal;
    private float  m_currentBleedingTime;
    private float  m_currentBleedingPercentage;

    private void Update()
    {
        DoBleeding();
    }

    private void DoBleeding()
    {
        if (m_currentBleedingTotal <= 0)
        {
            return;
        }
        // The first tick waits one full interval after ApplyBleeding.
        if (m_currentBleedingTime > 0)
        {
            m_currentBleedingTime -= Time.deltaTime;
            return;
        }
        m_currentBleedingTime = _bleedingInterval;
        // Each tick takes a share of current life: 200 life at 50 percent over 2 ticks gives
        // (int)(200 * 0.25) = 50, then 37 if life is down to 150.
        int postBleedingHealth = (int)(_data._currentLife * (m_currentBleedingPercentage / _bleedingTotal));
        // Lifts a zero result to 1.
        postBleedingHealth = Mathf.Clamp(postBleedingHealth, 1, postBleedingHealth);
        TakeDamage(postBleedingHealth, Constants.kVector3Zero, false);
        m_currentBleedingTotal--;
    }
}
