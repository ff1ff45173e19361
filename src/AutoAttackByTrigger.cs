/*
 * Passes each collider staying in this trigger to CheckAttack whenever UpdateStep allows.
 */
using UnityEngine;

public class AutoAttackByTrigger : AutoAttackBase
{
    private float m_attackInterval;

    private void OnTriggerStay(Collider other)
    {
        if(UpdateStep())
        {
            CheckAttack(other.gameObject);
        }
    }
}
