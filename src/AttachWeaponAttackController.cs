/*
 * While the weapon has an owner, damages the LifeBase under this object's root once per
 * AttackInterval by a percentage of that target's current life.
 */
using UnityEngine;

public class AttachWeaponAttackController : BasicWeaponAttackController
{
    private float m_lastAttackTime;

    public override void OnEnable()
    {
        base.OnEnable();
        m_lastAttackTime = _data.AttackInterval;
    }

    private void Update()
    {
        if (_data._ownerNetworkID == null)
        {
            return;
        }

        if (m_lastAttackTime > 0)
        {
            m_lastAttackTime -= Time.deltaTime;
            return;
        }
        m_lastAttackTime = _data.AttackInterval;

        ApplyDamage(transform);
    }

    private void ApplyDamage(Transform t)
    {
        var c = t.root.GetComponentInChildren<LifeBase>();
        if (c == null || c._data._currentLife <= 0)
        {
            return;
        }

        // Example: 250 life at 10 percent gives 25. 5 life at 10 percent truncates to 0 and is
        // raised to 1, so every tick still does damage.
        var damage = (int)(c._data._currentLife * (_data.AttachDamagePercentage * 0.01));
        damage = (damage == 0) ? 1 : damage;
        c.TakeDamage(damage, transform.position, _data);
    }
}
