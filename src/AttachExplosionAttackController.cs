/*
 * Each frame, copies this attack's forward and rotation speed ratios onto the SharedData found
 * under the same root. This starts once OnWeaponInit has found it and stops when the object is
 * disabled.
 */
using UnityEngine;

public class AttachExplosionAttackController : MonoBehaviour
{
    public SharedData _attackData;
    private SharedData m_targetData;

    private void OnWeaponInit()
    {
        m_targetData = transform.root.GetComponentInChildren<SharedData>();
    }

    private void Update()
    {
        if (m_targetData)
        {
            m_targetData.ForSpeedRatio = _attackData.ForSpeedRatio;
            m_targetData.RotSpeedRatio = _attackData.RotSpeedRatio;
        }
    }

    private void OnDisable()
    {
        m_targetData = null;
    }
}
