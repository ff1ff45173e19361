/*
 * Networks the ultimate attack: DoAttack sends an RPC to all clients, including the sender, and
 * each one plays the attack sound and spawns the object. Camera size changes apply only on the
 * owner.
 */
using UnityEngine;

public class NetworkUltimateController : UltimateController
{
    public PhotonView _view;

    /// <summary>
    /// This must match the [PunRPC] method name RPCSpawnObj, because Photon resolves the call by
    /// name.
    /// </summary>
    string m_RPCCallMethod = "RPCSpawnObj";

    public override void DoAttack()
    {
        if (_view == null)
        {
            return;
        }
        _view.RPC(m_RPCCallMethod, PhotonTargets.All);
    }

    public override void ProcessCameraSize(float size, float time)
    {       
        if (_view && _view.isMine)
        {           
             base.ProcessCameraSize(size, time);
        }
    }

    [PunRPC]
    public void RPCSpawnObj()
    {
        DoAttackSFX();
        SpawnObj();
    }
}
