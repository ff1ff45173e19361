/*
 * Keeps an object's life over the network. Life refills to MaxLife each time the component is
 * enabled, and damage lowers it only while the object is alive. Reaching zero calls Death once,
 * because the dead flag then blocks all later damage.
 */
using UnityEngine;

/// <summary>
/// Life over the network: damage while alive, and on death the owner removes _root for everyone.
/// </summary>
public class NetworkLifeController : LifeBase
{
    public PhotonView _view;
    public GameObject _root;
    public AudioSource _hitSound;

    protected bool m_isDead;

    public virtual void OnEnable()
    {
        _data._currentLife = _data.MaxLife;
        m_isDead = false;
    }

    public override void TakeDamage(int amount, Vector3 hitPoint, SharedData attackData)
    {
        if (m_isDead)
        {
            return;
        }
        int applied = ApplyDamage(amount);
        NotifyDamage(applied.ToString(), Color.red);
        ApplySlowSpeedByAttacker(attackData);
        ApplyBleeding(attackData);
        AddLifeToAttacker(attackData);

        // Score goes to the attacker only on the killing hit, and before Death.
        if (_data._currentLife <= 0)
        {
            AddScoreToAttacker(attackData);
            Death();
        }
    }

    /// <summary>
    /// No defence; a negative amount heals.
    /// </summary>
    public override void TakeDamage(int amount, Vector3 hitPoint, bool playSound = true)
    {
        if (m_isDead)
        {
            return;
        }
        ApplyDamageWithoutDefense(amount);
        if (playSound && _hitSound)
        {
            _hitSound.Play();
        }
        if (_data._currentLife <= 0)
        {
            Death();
        }
    }

    public virtual void Death()
    {
        m_isDead = true;
        NotifyDeath();
        // Only the owning client destroys _root for everyone; the other clients only mark it dead
        // and notify.
        if (_view.isMine)
        {
            PhotonNetwork.Destroy(_root);
        }
    }

    public virtual void NotifyDeath()
    {
    }
}
