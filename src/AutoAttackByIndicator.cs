/*
 * Fires one attack press and release at the first living target inside the sphere that lies within
 * _angle degrees of the center's forward direction. Nothing is checked while this character is
 * dead or the attack key is held.
 */
using UnityEngine;
using Lean;

public class AutoAttackByIndicator : MonoBehaviour
{
    public LayerMask _includedLayerMask;
    public QueryTriggerInteraction _interaction;
    public GameObject _center;
    public ActionBase _attack;
    public float _radius;
    public float _angle;

    private void Update()
    {
        if (_attack._data._currentLife <= 0)
        {
            return;
        }

        if(_attack._data._inputKey == Constants.KeyType.Press)
        {
            return;
        }

        var hits = Physics.OverlapSphere(_center.transform.position, _radius, _includedLayerMask, _interaction);
        if (hits.Length == 0)
        {
            return;
        }

        for(var i = 0; i < hits.Length; i ++)
        {
            var h = hits[i].gameObject;

            // A collider on the center object itself is skipped.
            if(h == _center)
            {
                continue;
            }

            var lifeBase = h.transform.root.GetComponentInChildren<LifeBase>();
            if(lifeBase == null)
            {
                continue;
            }
            
            if(lifeBase._data._currentLife <= 0)
            {
                continue;
            }

            var hPosition = h.transform.position;
            var myPosition = _center.transform.position;
            var dir = hPosition - myPosition;
            // Vector3.Angle returns 0 to 180 degrees, so an _angle of 45 accepts a 90-degree cone
            // in front and 180 accepts every direction.
            var angle = Vector3.Angle(dir, _center.transform.forward);

            if(angle > _angle)
            {
                continue;
            }

            _attack.ProcessDown();
            _attack.ProcessUp();
            
            // Returning after the first match limits this to one attack per frame.
            return;
        }   
    }
}
