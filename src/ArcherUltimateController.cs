/*
 * For Crossbowman careers, spawns the ultimate's object from the pool once at each transform in
 * _pos instead of using the base spawn. Other careers fall through to
 * NetworkUltimateController.SpawnObj.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcherUltimateController : NetworkUltimateController
{
    public List<Transform> _pos;

    public override void SpawnObj()
    {
        if (_data._careerType == Constants.CareerType.Crossbowman)
        {
            CheckWeapon();
            foreach (var p in _pos)
            {
                GameObject clone = null;
                // When attached, the clone is parented to the point and its local position and
                // rotation are reset, so it sits exactly on that point.
                if(m_shouldAttachWeapon)
                {
                    clone = Lean.LeanPool.Spawn(m_objToSpawn, p.position, p.rotation, p);
                    clone.transform.localPosition = Constants.kVector3Zero;
                    clone.transform.localRotation = Constants.kQuaternionIdentity;
                }
                else
                {
                    clone = Lean.LeanPool.Spawn(m_objToSpawn, p.position, p.rotation);
                }

                clone.transform.localScale = GetWeaponSize();
                InitSpawnObj(clone);
            }
        }
        else
        {
            base.SpawnObj();
        }
    }
}
