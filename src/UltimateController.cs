/*
 * Performs an avatar's ultimate once ActionBase's checks pass. DoAttack spawns the optional _sfx
 * at the avatar, then a weapon picked by player level, sized by _weaponSize and readied with the
 * owner's data through InitSpawnObj. The spawn happens locally, with no RPC. ProcessCameraSize
 * changes the main camera's orthographic size and schedules the old size back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UltimateController : ActionBase
{
    public List<GameObject> _weapons;
    public bool _attachWeapon;
    public float _weaponSize = 1f;
    public GameObject _sfx;

    protected GameObject m_objToSpawn;
    protected bool m_shouldAttachWeapon;

    private float m_oldCameraSize;

    public override void DoAttack()
    {
        DoAttackSFX();
        SpawnObj();
    }

    public void DoAttackSFX()
    {
        if (_sfx)
        {
            Lean.LeanPool.Spawn(_sfx, transform.position, Constants.kQuaternionIdentity);
        }
    }

    /// <summary>
    /// Levels past the end of the list use the last weapon.
    /// </summary>
    public void CheckWeapon()
    {
        // Example: level 3 with two weapons clamps to index 1.
        m_objToSpawn = _weapons[Mathf.Clamp(_data._currentPlayerLevel, 0, _weapons.Count - 1)];
        m_shouldAttachWeapon = _attachWeapon;
    }

    public virtual void SpawnObj()
    {
        CheckWeapon();
        GameObject clone = null;
        // Attached clones are parented to this transform, so they follow it.
        if (m_shouldAttachWeapon)
        {
            clone = Lean.LeanPool.Spawn(m_objToSpawn, transform.position, transform.rotation, transform);
            // The local values are reset after parenting, so the clone sits exactly on this
            // transform.
            clone.transform.localPosition = Constants.kVector3Zero;
            clone.transform.localRotation = Constants.kQuaternionIdentity;
        }
        else
        {
            clone = Lean.LeanPool.Spawn(m_objToSpawn, transform.position, transform.rotation);
        }
        // The size is set on every spawn, so a reused clone takes the current size; a _weaponSize
        // of 1.5 gives (1.5, 1.5, 1.5).
        clone.transform.localScale = GetWeaponSize();
        InitSpawnObj(clone);
    }

    public Vector3 GetWeaponSize()
    {
        return Vector3.one * _weaponSize;
    }

    /// <summary>
    /// The old size comes back after time seconds.
    /// </summary>
    public virtual void ProcessCameraSize(float size, float time)
    {
        m_oldCameraSize = Camera.main.orthographicSize;
        Camera.main.orthographicSize = size;
        // Invoke finds the method by name, so this string must match ResetCameraSize.
        Invoke("ResetCameraSize", time);
    }

    private void ResetCameraSize()
    {
        Camera.main.orthographicSize = m_oldCameraSize;
    }
}
