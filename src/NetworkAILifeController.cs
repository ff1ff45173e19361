/*
 * A life controller for networked AI in which the NavMeshAgent runs only on the owning client and
 * is switched off on death. Death is reported as an EnemyDeathNotification carrying the position,
 * death EXP and item type. In offline mode, a CharacterRestartNotification kills the character by
 * zeroing its life and calling Death.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class NetworkAILifeController : NetworkLifeController
{
    public NavMeshAgent _nav;
    public override void OnEnable()
    {
        base.OnEnable();

        _nav.enabled = _view.isMine;

        // The listener is added on enable and removed in OnDisable, so disabled instances ignore
        // restarts.
        Messenger.AddListener("CharacterRestartNotification", CheckOffline);
    }
    public void OnDisable()
    {
        Messenger.RemoveListener("CharacterRestartNotification", CheckOffline);
    }

    public override void Death()
    {
        base.Death();

        _nav.enabled = false;
    }

    public override void NotifyDeath()
    {
        Hashtable data = new Hashtable();
        data["CharacterPos"] = _root.transform.position;
        data["CharacterData"] = _data.DeathEXP;
        data["ItemTypeKey"] = _data._itemType;
        Messenger.Broadcast<Hashtable>("EnemyDeathNotification", data);       
    }

    void CheckOffline()
    {
        if (PhotonNetwork.offlineMode == true)
        {
            _data._currentLife = 0;
            Death();
        }
    }
}
