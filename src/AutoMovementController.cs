/*
 * Moves along the object's horizontal forward direction while it is alive and allowed to move;
 * otherwise velocity and movement are zeroed. The walking animation flag is always set.
 */
using UnityEngine;

public class AutoMovementController : MovementController
{
    #region Common

    public override void UpdateData()
    {
        if (_data._currentLife <= 0)
        {
            _rigid.velocity = Vector3.zero;
            m_movement.Set(0, 0, 0);
            return;
        }

        if (_data._canMove)
        {
            m_movement.Set(transform.forward.x, 0, transform.forward.z);
        }
        else
        {
            _rigid.velocity = Vector3.zero;
            m_movement.Set(0, 0, 0);
        }
    }

    public override void DoAnimation()
    {
        if (_anim)
        {
            _anim.SetBool("IsWalking", true);
        }
    }
    #endregion
}
