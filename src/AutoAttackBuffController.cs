/*
 * While enabled, makes the avatar attack automatically and faster. Half a second after enabling,
 * ProcessLogic finds the root's input and animator, saves the attack interval and puts
 * _animatedTime in its place. Update then presses and releases attack every frame. OnDisable
 * cancels a pending call and restores the saved interval.
 */
using UnityEngine;

public class AutoAttackBuffController : MonoBehaviour
{
    public TouchInputController _input;
    public AvatarAnimatorController _animator;
    public float _animatedTime = 0.1f;

    private string m_invokeString = "ProcessLogic";
    private float m_oldAnimatedTime;

    private void OnEnable()
    {
        Invoke(m_invokeString, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke(m_invokeString);
        if(_input == null)
        {
            return;
        }
        _input._attack._data.AttackInterval = m_oldAnimatedTime;
        _input = null;

        if(_animator == null)
        {
            return;
        }
        _animator.UpdateAnimator();
    }

    private void Update()
    {
        if (_input == null)
        {
            return;
        }
        _input._attack.ProcessDown();
        _input._attack.ProcessUp();
    }

    private void ProcessLogic()
    {
        _input = transform.root.GetComponentInChildren<TouchInputController>();
        _animator = transform.root.GetComponentInChildren<AvatarAnimatorController>();
        if (_input == null)
        {
            return;
        }
        m_oldAnimatedTime = _input._attack._data.AttackInterval;
        // The animator is refreshed afterwards so the attack animation speed follows the new
        // interval.
        _input._attack._data.AttackInterval = _animatedTime;
        if (_animator == null)
        {
            return;
        }
        _animator.UpdateAnimator();
    }
}
