/*
 * Turns the character with the right stick: after the base check it reads both raw axes and, when
 * either is non-zero, stores the rotation from Helpers.ConvertRotation in _data._rot.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class JoystickTurningInputController : TurningInputBase
{
    public string _horitontalKey = "RightJoystickHorizontal";
    public string _verticalKey = "RightJoystickVertical";

    Vector2 m_joystickPos;

    public override void CheckTurning()
    {
        base.CheckTurning();
        m_joystickPos.x = CrossPlatformInputManager.GetAxisRaw(_horitontalKey);
        m_joystickPos.y = CrossPlatformInputManager.GetAxisRaw(_verticalKey);
        // A centred stick at (0,0) leaves _rot unchanged, so the character keeps its last facing.
        if (m_joystickPos.x != 0 || m_joystickPos.y != 0)
        {
            Quaternion newRotation = Helpers.ConvertRotation(m_joystickPos.x, m_joystickPos.y);
            _data._rot = newRotation;
        }
    }
}
