/*
 * Each time UpdateStep reports a step, finds every non-trigger collider within _attackRadius on
 * _attackMask and hands it to CheckAttack. Steps are skipped when attacking is disabled, the
 * character is dead or the attack key is held.
 */
using UnityEngine;

public class AutoAttackByOverlapSphere : AutoAttackBase
{
    public LayerMask _attackMask;
    public float _attackRadius = 12;

    private void Update()
    {
        if(!_attack._data._canAttack)
        {
            return;
        }

        if(UpdateStep())
        {
            if (_attack._data._currentLife <= 0)
            {
                return;
            }

            if(_attack._data._inputKey == Constants.KeyType.Press)
            {
                return;
            }

            if(_skipForManualMovement)
            {
                // With _skipForManualMovement set, any nonzero movement input blocks the auto
                // attack.
                if(_attack._data._moveDir.x != 0 || _attack._data._moveDir.y != 0)
                {
                    return;
                }
            }

            var hits = Physics.OverlapSphere(transform.position, _attackRadius, _attackMask, QueryTriggerInteraction.Ignore);
            foreach (var h in hits)
            {
                CheckAttack(h.gameObject);
            }
        }
    }
}
