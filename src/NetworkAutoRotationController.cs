/*
 * Runs the inherited auto-rotation only on the client that owns _view. It starts on enable, stops
 * on disable, and is stopped and started again when the master client switches.
 */
using UnityEngine;

public class NetworkAutoRotationController : AutoRotationController
{
    public PhotonView _view;

    public void OnMasterClientSwitched()
    {
        StopNetworkRotation();
        StartNetworkRotation();
    }

    void OnEnable()
    {
        StartNetworkRotation();
    }

    void OnDisable()
    {
        StopNetworkRotation();
    }

    public void StartNetworkRotation()
    {
        if (_view.isMine)
        {
            StartRotation();
        }
    }

    public void StopNetworkRotation()
    {
        if (_view.isMine)
        {
            CancelRotation();
        }
    }
}
