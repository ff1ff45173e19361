/*
 * An area-damage weapon. Every AttackInterval seconds it gathers colliders within _attackRadius on
 * _attackLayer, skips its owner's character and blocked layers, and damages each remaining
 * collider while starting an explosion coroutine for it. After each sweep, it despawns if its own
 * life is zero or less.
 */
using UnityEngine;

public class OverlapSphereAttackController : BasicWeaponAttackController
{
    public LayerMask _attackLayer;
    public float _attackRadius = 10f;
    float m_attackInterval;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        m_attackInterval = 0;
    }

    void Update()
    {
        // The timer starts at 0, so the first frame attacks immediately. OnDisable resets it, so
        // re-enabling also attacks at once.
        if (m_attackInterval> 0)
        {
            m_attackInterval -= Time.deltaTime;
            return;
        }

        m_attackInterval = _data.AttackInterval;

        Collider[] hit = Physics.OverlapSphere(transform.position, _attackRadius, _attackLayer.value, QueryTriggerInteraction.Collide);

        foreach (Collider col in hit)
        {
            PlayerData playerData = col.transform.root.GetComponentInChildren<PlayerData>();
            // Colliders with no PlayerData on their root are never filtered as the owner.
            if (playerData && playerData._networkID == _data._ownerNetworkID)
            {
                continue;
            }
            if (ShouldBlockLayer(col) == true)
            {
                continue;
            }
            CheckSkipLayer(col);
            ApplyDamage(col.gameObject);
            StartCoroutine(ApplyExplosion(col));
        }

        if (_data._currentLife <=0)
        {
            DoDespawn();
        }
    }
}
