using UnityEngine;
using System.Collections;

/// <summary>
/// Only the owner removes the buff, so the destroy notice is sent once and not by every client.
/// </summary>
public class NetworkTimerKiller : TimerKiller
{
    public PhotonView _view;
    public override void DoDespawn()
    {
        if (_view.isMine == false)
        {
            return;
        }
        //Broadcast to let the system know this buff activeTime has reached
        Hashtable data = new Hashtable();
        data["ItemTypeKey"] = _data._itemType;
        Messenger.Broadcast<Hashtable>("BuffDestroyNotification", data);

        // PhotonNetwork.Destroy removes the object on every client in the room.
        PhotonNetwork.Destroy(_data._root);
    }
}
