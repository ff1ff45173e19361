/*
 * Sets the animator's attack speed from the attack interval on enable and on request.
 */
using UnityEngine;

public class AvatarAnimatorController : MonoBehaviour
{
    public PlayerData _data;
    public Animator _animator;

    public void UpdateAnimator()
    {
        UpdateAttackSpeed();
    }

    private void OnEnable()
    {
        UpdateAttackSpeed();
    }

    private void UpdateAttackSpeed()
    {
        // An interval of 0.5 gives a multiplier of 2.
        _animator.SetFloat("AttackMultiplier", 1.0f / _data.AttackInterval);
    }
}
