/*
 * Moves an object forward at ForSpeed every frame and steers it toward a living target within
 * _checkTargetRadius. Without a target it searches with an overlap sphere. A target that leaves
 * the radius or reaches zero life is dropped, and the search resumes on the next frame.
 */
using UnityEngine;

public class ObjectTrackingController : MonoBehaviour
{
    public GameObject _root;
    public float _checkTargetRadius = 2f;
    public LifeBase _targetLife;
    public WeaponData _data;
    public LayerMask _mask;
    float m_dis;
    float m_size;

    void LateUpdate()
    {
        // Forward movement happens on every frame, including frames spent searching.
        MoveForward();

        if (_targetLife == null)
        {
            FindTarget();
            return;
        }

        if (Vector3.Distance(_root.transform.position, _targetLife.transform.position) > _checkTargetRadius || _targetLife._data._currentLife <= 0)
        {
            _targetLife = null;
        }
        else {
            Vector3 targetPos = _targetLife.transform.position;
            Quaternion newRotation = Quaternion.LookRotation(targetPos - _root.transform.position);
            // The Slerp factor is deltaTime*RotSpeed, so RotSpeed 5 at 0.02 s turns 10% of the
            // remaining angle each frame.
            _root.transform.localRotation = Quaternion.Slerp(_root.transform.localRotation, newRotation, Time.deltaTime * _data.RotSpeed);
        }
    }

    void FindTarget()
    {
        //find close by targets
        Collider[] colliders = Physics.OverlapSphere(_root.transform.position, _checkTargetRadius, _mask.value, QueryTriggerInteraction.Collide);
        if (colliders.Length <= 0)
        {
            return;
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            GameObject other = colliders[i].gameObject;
            // The life is looked up from the collider's root, so a hit on any child collider
            // resolves to the same character.
            LifeBase otherLife = other.transform.root.GetComponentInChildren<LifeBase>();
            if (otherLife == null)
            {
                continue;
            }
            if (otherLife._data._currentLife <= 0)
            {
                continue;
            }
            // Skips any character whose network ID equals this object's owner ID.
            if (otherLife._data._networkID == _data._ownerNetworkID)
            {
                continue;
            }
            _targetLife = otherLife;
            // The first valid collider in OverlapSphere order is taken, which is not necessarily
            // the nearest.
            break;
        }
    }

    void MoveForward()
    {
        _root.transform.Translate(Vector3.forward * Time.deltaTime * _data.ForSpeed);
    }
}
