using UnityEngine;

public class AvatarNetworkController : MonoBehaviour
{
    public PhotonView _view;
    public PlayerData _data;

    /// <summary>
    /// The owner's user id becomes the avatar's network id, which its weapons carry as their owner.
    /// </summary>
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        _data._networkID = _view.owner.UserId;
        _data._nickname = _view.owner.NickName;
        transform.root.gameObject.BroadcastMessage("OnPlayerNetworkInstantiate", SendMessageOptions.DontRequireReceiver);
    }
}
