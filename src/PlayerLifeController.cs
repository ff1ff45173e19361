/*
 * On a player's death, broadcasts CharacterDeathNotification with _root under CharacterKey, before
 * the owner destroys it.
 */
using UnityEngine;
using System.Collections;

public class PlayerLifeController : NetworkLifeController
{
    public override void NotifyDeath()
    {
        Hashtable data = new Hashtable();
        data["CharacterKey"] = _root;
        Messenger.Broadcast<Hashtable>("CharacterDeathNotification", data);
    }
}
