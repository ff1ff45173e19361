/*
 * Each frame, while the character is alive and its shared data's team matches _team, copies the
 * raw horizontal and vertical axes into _data._moveDir and passes the attack key or button state
 * to _attack. This component only writes the move direction; components such as MovementController
 * read _moveDir back from SharedData and act on it.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class InputController : MonoBehaviour
{
    public SharedData _data;

    public string _horizontal = "Horizontal";
    public string _vertical = "Vertical";
    public string _attackKey = "space";
    public string _defaultAttackKey = "Fire1";

    public ActionBase _attack;
    public bool _canTakeInput = true;
    public Constants.TeamSide _team;

    Vector3 m_joystickPos;

    void Update()
    {
        // Returning early leaves _moveDir at its last value, so a character that dies while
        // holding right keeps (1,0) stored.
        if (CanTakeInput() == false)
        {
            return;
        }
        CheckMovement();
        CheckAttack();
    }
    void CheckMovement()
    {
        _data._moveDir.x = CrossPlatformInputManager.GetAxisRaw(_horizontal);
        _data._moveDir.y = CrossPlatformInputManager.GetAxisRaw(_vertical);
    }

    void CheckAttack()
    {
        // The checks run in the order pressed this frame, held, released. When neither the key nor
        // the button is active, the final branch still calls ProcessUp, so the action receives
        // ProcessUp on every idle frame.
        if (Input.GetKeyDown(_attackKey) || Input.GetButtonDown(_defaultAttackKey))
        {
            _attack.ProcessDown();
        }
        else if (Input.GetKey(_attackKey) || Input.GetButton(_defaultAttackKey))
        {
            _attack.ProcessPress();
        }
        else  if (Input.GetKeyUp(_attackKey) || Input.GetButtonUp(_defaultAttackKey))
        {
            _attack.ProcessUp();
        }
        else
        {
            _attack.ProcessUp();
        }
    }
    bool CanTakeInput()
    {
        if (_data != null && _data._currentLife <= 0)
        {
            return false;
        }
        // _canTakeInput is recomputed on every call from the team match, so any value set on the
        // field is overwritten.
        if (_data._team!= _team)
        {
            _canTakeInput = false;
        }
        else
        {
            _canTakeInput = true;
        }
        return _canTakeInput;
    }
}
