/*
 * Faces the character along its move direction, keeping the last rotation whenever the move
 * direction is zero.
 */
using UnityEngine;

public class MovementTurningInputController : TurningInputBase
{
    public override void CheckTurning()
    {
        base.CheckTurning();
        if (_data._moveDir.x != 0 || _data._moveDir.y != 0)
        {
            _data._rot = Helpers.ConvertRotation(_data._moveDir.x, _data._moveDir.y);
        }
    }
}
