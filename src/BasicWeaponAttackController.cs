/*
 * Handles a pooled weapon object's trigger hits. Each hit may end the weapon on a blocking layer,
 * uses up its pass-through allowance on skip layers, and damages Player or Enemy targets other
 * than the owner. It then spawns an explosion that copies the weapon's owner data, and returns the
 * root to the pool once life reaches zero. OnEnable resets life and the skip counter because
 * pooled instances are reused.
 */
using UnityEngine;
using System.Collections;

public class BasicWeaponAttackController : MonoBehaviour 
{
    public GameObject _root;
    public GameObject _explosion;
    public GameObject _sfx;
    public WeaponData _data;
    public bool _attachExplosion;

    public LayerMask _layerToSkip;
    public LayerMask _layerToBlock;

    /// <summary>
    /// Number of skip-layer hits the object survives before its life is zeroed; copied into
    /// m_skipCounter on every enable.
    /// </summary>
    public int _skipLayerCounter = 0;
    private int m_skipCounter    = 0;

    public virtual void OnEnable()
    {
        _data._currentLife = _data.MaxLife;
        m_skipCounter      = _skipLayerCounter;
    }

    private void OnTriggerEnter(Collider other)
    {  
        // Hits are ignored until an owner network ID has been assigned, so an unowned weapon deals
        // no damage.
        if (_data._ownerNetworkID == null)
        {
            return;
        }

        if (ShouldBlockLayer(other))
        {
            return;
        }

        // Life zeroed here is acted on only after a successful ApplyDamage below, where the
        // despawn check follows the explosion.
        CheckSkipLayer(other);

        if (ApplyDamage(other.gameObject) == false)
        {
            return;
        }

        // The explosion spawns only for hits that dealt damage.
        StartCoroutine(ApplyExplosion(other));

        if (_data._currentLife <= 0)
        {
            DoDespawn();
        }
    }

    public virtual IEnumerator ApplyExplosion(Collider other)
    {
        if (_explosion)
        {
            GameObject go = null;

            if (_attachExplosion)
            {
                go = Lean.LeanPool.Spawn(_explosion, Constants.kVector3Zero, Constants.kQuaternionIdentity, other.transform);
            }
            else
            {
                go = Lean.LeanPool.Spawn(_explosion, transform.position, Constants.kQuaternionIdentity);
            }
            if (go)
            {
                // The explosion inherits owner, team, controllers and upgrade levels so its own hits
                // score and scale for the same owner.
                var data = go.GetComponentInChildren<SharedData>();
                if (data) 
                {
                    data._team           = _data._team;
                    data._ownerNetworkID = _data._ownerNetworkID;
                    data._expController  = _data._expController;
                    data._scoreController = _data._scoreController;

                    data._currentWeaponSuckBloodLevel = _data._currentWeaponSuckBloodLevel;
                    data._currentWeaponBleedingLevel = _data._currentWeaponBleedingLevel;
                    data._currentWeaponUltimateDamageLevel = _data._currentWeaponUltimateDamageLevel;
                    data._currentWeaponActiveTimeLevel = _data._currentWeaponActiveTimeLevel;
                    data._currentWeaponRegularDamageLevel = _data._currentWeaponRegularDamageLevel;
                    data._currentWeaponDamageForceLevel = _data._currentWeaponDamageForceLevel;
                }

                go.BroadcastMessage("OnWeaponInit", SendMessageOptions.DontRequireReceiver);
            }
        }
        yield break;
    }

    public virtual bool ShouldBlockLayer(Collider other)
    {
        // True when the collider's layer bit is already in the mask, so OR-ing it in leaves the
        // mask unchanged; for example, layer 8 matches a mask of 0x100.
        if (_layerToBlock == (_layerToBlock.value | (1<<other.gameObject.layer)))
        {
            // A blocking layer ends the weapon at once with an explosion, zero life and a despawn,
            // and OnTriggerEnter stops there.
            StartCoroutine(ApplyExplosion(other));
            _data._currentLife = 0;
            DoDespawn();
            return true;
        }
        return false;
    }

    public virtual void CheckSkipLayer(Collider other)
    {
        if (_layerToSkip == (_layerToSkip.value | (1<<other.gameObject.layer)))
        {
            // The LifeBase is looked up from the collider's root object, so a hit on any child
            // collider of a character resolves to that character.
            var life = other.transform.root.GetComponentInChildren<LifeBase>();
            if (life && life._data._networkID == _data._ownerNetworkID) // skip myself!
            {
                return;
            }

            if (life && life._data._currentLife <= 0) // someone alreay dead
            {
                return;
            }

            // With _skipLayerCounter 2, the first two skip-layer hits pass (counter 2 to 1, then 1
            // to 0) and the third zeroes life.
            if (m_skipCounter <= 0)
            {
                _data._currentLife = 0;
            }
            else
            {
                m_skipCounter--;
            }
        }
    }

    public virtual bool ApplyDamage(GameObject other)
    {
        // Only objects tagged Player or Enemy can be damaged; returning false also skips the
        // explosion and the despawn check in OnTriggerEnter.
        if (other.tag != "Player" && other.tag != "Enemy")
        {
            return false;
        }

        LifeBase life = other.transform.root.GetComponentInChildren<LifeBase>();
        if (life == null)
        {
            return false;
        }

        // The target's network ID must differ from the weapon owner's, so the owner is never
        // damaged.
        if (life._data._networkID == _data._ownerNetworkID)
        {
            return false;
        }

        if (life._data._currentLife <= 0)
        {
            return false;
        }

        // Passes this weapon's WeaponData as the attacker data for the target's TakeDamage.
        life.TakeDamage(_data.WeaponDamage, transform.position, _data);
        ApplyForce(other);

        return true;
    }

    public virtual void ApplyForce(GameObject other)
    {
        // Integer Random.Range excludes its max, so the roll is 0 to 98; a KnockBackPercentage of
        // 99 or more always knocks back and 0 never does.
        if (Random.Range(0,99) < _data.KnockBackPercentage)
        {
            LifeBase life = other.transform.root.GetComponentInChildren<LifeBase>();
            if (life == null)
            {
                return;
            }
            // The push follows the unnormalised vector from the weapon to the hit object, so it
            // grows with the distance between their positions.
            life.ApplyForce((other.transform.position-transform.position) * _data.DamageForce);
        }
    }

    public virtual void DoDespawn()
    {
        // Despawns the whole root object with no delay.
        Lean.LeanPool.Despawn(_root, 0);
    }

    public void DoSFX()
    {
        if (_sfx)
        {
            // The spawned SFX gets team and controllers but no owner ID or upgrade levels, unlike
            // the explosion.
            GameObject go = Lean.LeanPool.Spawn(_sfx, transform.position, Constants.kQuaternionIdentity);
            var data      = go.GetComponentInChildren<SharedData>();
            if (data)
            {
                data._team = _data._team;
                data._expController = _data._expController;
                data._scoreController = _data._scoreController;
            }
        }
    }
}
