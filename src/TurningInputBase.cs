/*
 * Calls the subclass's CheckTurning each frame, but only while SharedData is assigned and current
 * life is above zero.
 */
using UnityEngine;

public class TurningInputBase : MonoBehaviour 
{
    public SharedData _data;
    public Vector3 _turningOffset; // for rotation

    public virtual void CheckTurning(){}

    private void Update ()
    {
        if (!_data)
        {
            return;
        }
        if (_data._currentLife <= 0)
        {
            return;
        }
        CheckTurning();
    }
}
