using UnityEngine;

/// <summary>
/// Paces the auto-attack checks and attacks a live target that is not the attacker itself.
/// </summary>
public class AutoAttackBase : MonoBehaviour
{
    public ActionBase _attack;
    public bool _skipForManualMovement;
    public float _updateStep = 0.2f;

    private float m_step;

    /// <summary>
    /// True once each _updateStep seconds.
    /// </summary>
    public bool UpdateStep()
    {
        if (m_step > 0)
        {
            m_step -= Time.deltaTime;
            return false;
        }
        m_step = _updateStep;
        return true;
    }

    public void CheckAttack(GameObject obj)
    {
        var lifeBase = obj.transform.root.GetComponentInChildren<LifeBase>();
        if (lifeBase == null || lifeBase._data._currentLife <= 0)
        {
            return;
        }
        if (lifeBase._data._networkID == _attack._data._networkID)
        {
            return;
        }
        _attack.ProcessDown();
        _attack.ProcessUp();
    }
}
