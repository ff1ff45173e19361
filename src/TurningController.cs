using UnityEngine;

public class TurningController : MonoBehaviour
{
    public SharedData _data;

    void OnEnable()
    {
        // The spawn point's facing holds until there is input.
        _data._rot = transform.root.rotation;
    }

    void Update()
    {
        if (!_data._canRotate)
        {
            return;
        }
        // A tap's aim overrides the facing until _attackDir clears.
        Quaternion target = _data._rot;
        if (_data._attackDir.x != 0 || _data._attackDir.y != 0)
        {
            target = Helpers.ConvertRotation(_data._attackDir.x, _data._attackDir.y);
        }
        // The turn is eased by RotSpeed each frame instead of snapping.
        transform.root.rotation = Quaternion.Slerp(transform.root.rotation, target, Time.deltaTime * _data.RotSpeed);
    }
}
