/*
 * Animates a saw with LeanTween: an endless local rotation by _rot plus an endless ping-pong move
 * through _destPoints, started only on the owning client. The tweens are rebuilt on enable, on
 * every CharacterSpawnNotifcation and when the master client switches, so only the current owner
 * keeps animating.
 */
using UnityEngine;
using System.Collections;

public class NetworkBuzzSawController : MonoBehaviour
{
    public PhotonView _view;

    public GameObject _saw;
    public Vector3 _dest;
    public Vector3[] _destPoints;
    public Vector3 _rot;
    public SharedData _data;

    public void OnMasterClientSwitched()
    {
        UpdateLogic();
    }
    void OnEnable()
    {
        Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", OnCharSpawn);
        UpdateLogic();
    }
    void OnDisable()
    {
        Messenger.RemoveListener<Hashtable>("CharacterSpawnNotifcation", OnCharSpawn);
    }
    private void OnCharSpawn(Hashtable data)
    {
        UpdateLogic();
    }
    void UpdateLogic()
    {
        // Cancelling on every client first stops existing tweens before any restart, so tweens do
        // not stack and non-owners end up with none.
        LeanTween.cancel(_saw);
        if (_view.isMine == true)
        {
            LeanTween.rotateLocal(_saw, _saw.transform.localRotation.eulerAngles + _rot, _data.RotSpeed).setLoopCount(-1);//loop forever
            LeanTween.moveLocal(_saw, _destPoints, _data.ForSpeed).setLoopCount(-1).setLoopPingPong();//loop forever
        }
    }
}
