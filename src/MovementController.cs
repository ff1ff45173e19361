/*
 * Moves the root transform from the shared move direction and sets the walking flag on the
 * animator. Update runs UpdateData, then Move, then DoAnimation, so Move uses this frame's
 * direction, and each step is virtual for subclasses.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    public SharedData _data;
    public Rigidbody _rigid;
    public Animator _anim;

    protected Vector3 m_movement;

    void OnEnable()
    {
        if (_anim == null)
        {
            return;
        }
        if (_data == null)
        {
            return;
        }
        // The playback multiplier is set only on enable, so later changes to ForSpeed take effect
        // only after the component is enabled again.
        _anim.SetFloat("MoveMultiplier", _data.ForSpeed * _data._moveAnimatorRatio);
    }
    void Update()
    {
        UpdateData();
        Move();
        DoAnimation();
    }

    public virtual void Move()
    {
        // Normalising keeps diagonal input such as (1,0,1) at unit length. Lerp then moves
        // ForSpeed*deltaTime units, for example 5*0.02 = 0.1.
        m_movement = m_movement.normalized;
        transform.root.position = Vector3.Lerp(transform.root.position, transform.root.position + m_movement, _data.ForSpeed * Time.deltaTime);
    }
    public virtual void UpdateData()
    {
        m_movement.Set(_data._moveDir.x, 0, _data._moveDir.y);
    }

    public virtual void DoAnimation()
    {
        if (_anim)
        {
            bool val = _data._moveDir.x != 0 || _data._moveDir.y != 0;
            _anim.SetBool("IsWalking", val);
        }
    }

    
}
